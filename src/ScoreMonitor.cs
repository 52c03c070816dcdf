/*
 * Keeps the score and lives, with short flash timers that views such as LivesView read after each
 * change, and notifies Gameplay when lives reach zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreMonitor : GameEntity
{    
    // Entity state
    private int score, lives = 3, scoreFlashCountdown, livesFlashCountdown;
    
    protected override void InternalInitialize () { }

    protected override void SessionReset ()
    {
        score = 0; lives = 3;
        scoreFlashCountdown = 0; livesFlashCountdown = 0;
    }

    public override void Tick (int tickID)
    {
        if (scoreFlashCountdown > 0)
            --scoreFlashCountdown;
        
        if (livesFlashCountdown > 0)
            --livesFlashCountdown;
    }

    public void ReportSuccess (int ticksRemaining)
	{
        // Integer division into steps of ten with a floor of one step: 57 ticks left gives 50
        // points, and 5 ticks left gives 10.
        score += Mathf.Max (1, ticksRemaining / 10) * 10;
        scoreFlashCountdown = 40;
        GMgr.VLog (this, "SCORE is now " + score);
	}

	public void ReportFail ()
	{       
        lives--;
        // Flash timers last 40 ticks and are counted down in Tick.
        livesFlashCountdown = 40;

        if (lives == 0)
        {
            GMgr.VLog (this, "Lives have run out!");
            Gameplay.NotifyOver (50);
        }
        else
            GMgr.VLog (this, "Customer failed! Lives down to " + lives);
	}

    public bool IsScoreFlashing { get { return scoreFlashCountdown > 0; } }

    public bool AreLivesFlashing { get { return livesFlashCountdown > 0; } }

    public int Score { get { return score; } }

    public int Lives { get { return lives; } }
}
