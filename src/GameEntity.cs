using UnityEngine;

/// <summary>
/// Base class for handling boilerplate and fundamentals of game World entities. Generally, these act
/// as agents of the player or game and can seperate their work into "tick" based updates, deciding
/// on actions or looking up data on every other tick.
/// </summary>
public abstract class GameEntity : MonoBehaviour
{
    /// <summary>
    /// Gets the game manager.
    /// </summary>
    /// <value>The GM.</value>
    public GameManager GMgr { get; private set; }

    /// <summary>
    /// Gets the gameplay controller entity.
    /// </summary>
    /// <value>The gameplay.</value>
    public GameplayStateManager Gameplay { get; private set; }

    /// <summary>
    /// Initialize the specified game manager and gameplay controller.
    /// </summary>
    /// <param name="gmgr">Gmgr.</param>
    /// <param name="gameplay">Gameplay.</param>
    public void Initialize (GameManager gmgr, GameplayStateManager gameplay)
    {
        // The first call initializes the entity once; later calls only reset the session while
        // rebinding the managers.
        if (GMgr == null)
        {
            // Initial managers
            GMgr = gmgr;
            Gameplay = gameplay;
            InternalInitialize ();
        }
        else
        {
            // Subsequent managers
            GMgr = gmgr;
            // Managers are rebound before the reset so SessionReset can log through them.
            Gameplay = gameplay;
            SessionReset ();
        }
    }
    
    // Entity specific initialization for assets and other dependnecies AFTER managers has been set
    protected abstract void SessionReset ();

    protected abstract void InternalInitialize ();

    // Game logic but without Update, to be called periodically
    public abstract void Tick (int tickID);
}
