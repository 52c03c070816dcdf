/*
 * Triggers the opening animation and waits until it leaves its opening state, then reports
 * Gameplay as the next state.
 */
using UnityEngine;

public class IntroStateManager : GameStateManager
{
    private bool done;

    public override GameState State
    {
        get { return GameState.Intro; }
    }
    public override GameState NextState
    {
        get { return done ? GameState.Gameplay : State; }
    }

    protected override void Initialize()
    {
    }

    //state machine
    public override void StateLateUpdate()
    {
    }

    public override void StateStart()
    {
        GMgr.introAnimator.SetTrigger("StartOpening");
    }

    public override void StateStop()
    {
    }

    public override void StateUpdate()
    {
        // Waits 0.5 s before checking, so the change caused by the trigger can take effect. After
        // that, any layer-0 state other than PickUpOpen ends the intro.
        if(GameTimeElapsed > 0.5f)
            if (!GMgr.introAnimator.GetCurrentAnimatorStateInfo(0).IsName("PickUpOpen"))
            {
                done = true;
            }
    }
}
