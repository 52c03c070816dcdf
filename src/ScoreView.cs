/*
 * Shows the score monitor's value on the LCD, blinking it with an 8-tick half period while
 * flashing, and rewrites the text only when the score changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreView : EntityView
{
    //References
    [Header("Binding")]
    public ScoreMonitor scoreMonitor;
    
    [Header("Elements")]
    public Text scoreDisplay;

    //State
    private int lastScore;

    public override void Tick(int tickID)
    {
        if(scoreMonitor.IsScoreFlashing)
        {
            LCD[scoreDisplay] = (tickID / 8) % 2 == 1;
        }
        else
        {
            LCD[scoreDisplay] = true;
        }

        // Comparing with a cached value avoids rebuilding the string every tick.
        if(scoreMonitor.Score != lastScore)
        {
            lastScore = scoreMonitor.Score;
            scoreDisplay.text = lastScore.ToString();
        }
    }

    /// <summary>
    /// Sets lastScore to match the displayed 0, so the next change of score is detected.
    /// </summary>
    protected override void SessionReset()
    {
        lastScore = 0;
        scoreDisplay.text = lastScore.ToString();
    }
}
