/*
 * Base for entities the player steers: they receive D-pad directions through HandleInput.
 */
using UnityEngine;

public abstract class ControlledEntity : GameEntity
{
    public abstract void HandleInput(GameplayStateManager.DPad direction);
}
