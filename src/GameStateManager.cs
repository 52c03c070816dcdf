using UnityEngine;

/// <summary>
/// One component per GameState lives on the game manager's object; the game manager drives it
/// through the callbacks below.
/// </summary>
public abstract class GameStateManager : MonoBehaviour
{
    /// <summary>
    /// Gets the game manager to acces game-wide states and services.
    /// </summary>
    /// <value>The GM.</value>
    public GameManager GMgr { get; protected set; }

    /// <summary>
    /// Gets the state assigned to this manager
    /// </summary>
    /// <value>State</value>
    public abstract GameState State { get; }

    /// <summary>
    /// Gets the next state the game manager should transition into.
    /// </summary>
    /// <value>Next state</value>
    public abstract GameState NextState { get; }

    /// <summary>
    /// Gets or sets the elapsed game time, which stops counting in pause.
    /// </summary>
    /// <value>The game time elapsed.</value>
    public float GameTimeElapsed { get; set; }

    /// <summary>
    /// Gets or sets the elapsed real time, which always counts the same.
    /// </summary>
    /// <value>The real time elapsed.</value>
    public float RealTimeElapsed { get; set; }

    #region Internal state callbacks
    /// <summary>
    /// Register the specified game manager and let the state manager do
    /// its own initialization.
    /// </summary>
    /// <param name="gmgr">Gmgr.</param>
    public void Register (GameManager gmgr)
    {
        // The game manager must be set before Initialize so state-specific setup can reach it.
        GMgr = gmgr;
        Initialize ();
    }

    /// <summary>
    /// State-specific initialization method that should initialize states and bindings
    /// which must be persistent over state transition.
    /// </summary>
    protected abstract void Initialize ();

    /// <summary>
    /// State-specific start behaviour that should initialize a state or transition.
    /// </summary>
    public abstract void StateStart ();

    /// <summary>
    /// State-specific stop behaviour that should reset states so that new transition
    /// can be made.
    /// </summary>
    public abstract void StateStop ();

    /// <summary>
    /// State-specific update method that should service direct input
    /// and check for timeouts or other tasks which require an `Update ()` tick.
    /// </summary>
    public abstract void StateUpdate ();

    /// <summary>
    /// State-specific late update method that should update states in response
    /// to earlier input.
    /// </summary>
    public abstract void StateLateUpdate ();
    #endregion
}
