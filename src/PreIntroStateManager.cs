/*
 * Holds the pre-intro screen. It enables the shared intro Animator, plays the PreIntro animation
 * and shows a prompt, then waits for Space. Space hides the prompt and makes NextState report
 * Intro.
 */
using UnityEngine;

public class PreIntroStateManager : GameStateManager
{
    [Header("Visuals")]
    public GameObject message;

    //State
    private bool skip;

    public override GameState State
    {
        get { return GameState.PreIntro; }
    }
    public override GameState NextState
    {
        get { return skip ? GameState.Intro : State; }
    }

    protected override void Initialize()
    {
    }

    //State machine
    public override void StateLateUpdate()
    {
    }
    public override void StateStart()
    {
        // Enabled before Play so the animation runs; the Intro state then sends its trigger to
        // this same Animator.
        GMgr.introAnimator.enabled = true;
        GMgr.introAnimator.Play("PreIntro");

        if (message != null)
        {
            message.SetActive(true);
        }
    }

    public override void StateStop()
    {
    }

    public override void StateUpdate()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            if (message != null)
            {
                message.SetActive(false);
            }

            skip = true;
        }
    }
}
