/*
 * Loading state with no work: its first StateUpdate marks loading done, after which NextState
 * reports PreIntro instead of Loading.
 */
using UnityEngine;

public class LoadingStateManager : GameStateManager
{
    private bool loadingDone;

    public override GameState State
    {
        get { return GameState.Loading; }
    }
    public override GameState NextState
    {
        get { return loadingDone ? GameState.PreIntro : State; }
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
    }

    public override void StateStop()
    {
    }

    public override void StateUpdate()
    {
        loadingDone = true;
    }
}
