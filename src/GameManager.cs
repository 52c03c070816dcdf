using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [Header("Global")]
    // Intro
    public Animator introAnimator;

    [Header("Debug")]
    // Gameplay debug parameters
    public bool skipToGameplay;

    // General debug parameters
    public bool verboseLogging;

    // General tools
    private Dictionary<GameState, GameStateManager> stateManagers =
        new Dictionary<GameState, GameStateManager> ();

    private GameStateManager[] stateManagersArray;

    private float lastEscape = float.MinValue;

    /// <summary>
    /// Main state query for the current game state.
    /// </summary>
    /// <value>The state.</value>
    public GameState State { get; private set; }

    /// <summary>
    /// Gets the current state manager offering state-specific behaviour.
    /// </summary>
    /// <value>The current manager.</value>
    public GameStateManager CurrentManager { get; private set; }
    
    #region Unity events
    // Go into the loading state right away as the initial state, unless debugging it
    void Awake ()
    {
        introAnimator.enabled = false; // Controlled explicitly
        // Skipping to gameplay requires a Gameplay manager component on this object, or the lookup
        // below throws.
        State = skipToGameplay ? GameState.Gameplay : GameState.Loading;
        
        // Gather the state managers registered on the object, and index them by their state
        stateManagersArray = GetComponents<GameStateManager> ();
        // Dictionary.Add throws on a duplicate, so each state may have only one manager component.
        foreach (var manager in stateManagersArray)
            stateManagers.Add (manager.State, manager);

        // The current manager must exist before Register, since managers may query the game
        // manager while initializing.
        CurrentManager = stateManagers[State];

        // Bind managers to this game manager
        foreach (var manager in stateManagersArray)
            manager.Register (this);
    }

    // Start our state-specific of the current state manager
    void Start ()
    {
        VLog (this, "State start on: " + CurrentManager.State);
        CurrentManager.StateStart ();
    }

    // General game loop tasks
    void Update ()
    {
        // Keep track of time
        CurrentManager.GameTimeElapsed += Time.deltaTime;
        // Unscaled time keeps counting while the time scale is zero, so real time advances even in
        // pause.
        CurrentManager.RealTimeElapsed += Time.unscaledDeltaTime;

        // Call state-specific update methods service state-specific user input
        CurrentManager.StateUpdate ();

        // Check for state transitions
        if (CurrentManager.NextState != CurrentManager.State)
        {
            // Only one transition is handled per frame; a manager that changes NextState again in
            // StateStart is followed next frame.
            var nextState = CurrentManager.NextState;

            VLog (this, "State transition: " + CurrentManager.State + " -> " + nextState);

            // The old manager stops before the new one starts, and the new one's clocks are zeroed
            // first so StateStart sees fresh timers.
            CurrentManager.StateStop ();
            var nextManager = stateManagers[nextState];
            nextManager.GameTimeElapsed = 0.0f;
            nextManager.RealTimeElapsed = 0.0f;
            nextManager.StateStart ();
            CurrentManager = nextManager;
            State = nextState;
        }

        if (Input.GetKeyDown (KeyCode.Escape))
        {
            var currentTime = Time.realtimeSinceStartup;
            // Two Escape presses less than one real second apart quit; a single press only arms
            // the timer.
            if (currentTime - lastEscape < 1.0f)
            {
                VLog (this, "Quitting!");
                Application.Quit ();
                return;
            }

            lastEscape = currentTime;
        }
    }

    // Call state manager update methods for remaining tasks
    void LateUpdate ()
    {
        // Call state-specific late update methods to apply changes based on user input
        CurrentManager.StateLateUpdate ();
    }
    #endregion

    /// <summary>
    /// Verbose logging.
    /// </summary>
    /// <param name="source">Source.</param>
    /// <param name="message">Message.</param>
    public void VLog (Object source, string message)
    {
        // Skips building the message too, but callers still pay for string concatenation before
        // the call.
        if (!verboseLogging)
            return;

        Debug.Log ("[" + source.name + "] " + message, source);
    }
}
