using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same as a normal game entity, but bound to an LCD controller.
/// </summary>
public abstract class EntityView : GameEntity
{
    public LCDController LCD { get; private set; }

    protected override void InternalInitialize ()
    {
        // Looks up the controller on this object or a parent, so a view must sit under an
        // LCDController.
        LCD = GetComponentInParent <LCDController> ();
    }
}
