/*
 * Represents the Exiting game state with no work in any callback; NextState always reports
 * Shutdown.
 */
using UnityEngine;

public class ExitingStateManager : GameStateManager
{
    //Properties
    public override GameState State
    {
        get { return GameState.Exiting; }
    }
    public override GameState NextState
    {
        get { return GameState.Shutdown; }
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
    }
}
