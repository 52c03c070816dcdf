/*
 * Draws one LCD icon per remaining life, and blinks the icons while ScoreMonitor reports a recent
 * life loss.
 */
using UnityEngine;
using UnityEngine.UI;

public class LivesView : EntityView
{
    [Header ("Binding")]
    public ScoreMonitor scoreMonitor;

    [Header ("Elements")]
    public Image[] lifeIcons;

    public override void Tick(int tickID)
    {
        var flashMask = true;
        // Blinks in 8-tick phases: ticks 0 to 7 are off and ticks 8 to 15 are on.
        if (scoreMonitor.AreLivesFlashing)
            flashMask = ((tickID / 8) % 2) == 1;

        for (var i = 0; i < lifeIcons.Length; i++)
            LCD[lifeIcons[i]] = scoreMonitor.Lives > i && flashMask;
    }

    protected override void SessionReset () {} // Don't care
}
