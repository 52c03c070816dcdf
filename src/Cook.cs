using UnityEngine;

/// <summary>
/// A cook is either cooking, holding a finished meal, angry, or idle; only an idle cook accepts
/// orders.
/// </summary>
public class Cook : GameEntity
{
    [Header ("Parameters")]
    public FoodType specialty;
    public int cookingTicks = 60;
    public int angryTicks = 30;

    // Private entity state
    private bool mealReady;
    private int cookingCooldown, angryCooldown;
    private int ticksSinceOrder, ticksOfAnger;

    protected override void InternalInitialize () { }

    protected override void SessionReset ()
    {
        mealReady = false;
        cookingCooldown = 0;
        angryCooldown = 0;
        ticksSinceOrder = 0; // Debug
        ticksOfAnger = 0; // Debug
    }

    public override void Tick(int tickID)
    {
        // Cooking takes precedence, so anger only counts down when no meal is being cooked.
        if (cookingCooldown > 0)
        {
            --cookingCooldown;
            ++ticksSinceOrder; // Debug

            if (cookingCooldown == 0)
            {
                GMgr.VLog (this, "Meal is ready (" + specialty + ")");
                mealReady = true;
            }
        }
        else if (angryCooldown > 0)
        {
            --angryCooldown;
            ++ticksOfAnger; // Debug

            if (angryCooldown == 0)
                GMgr.VLog (this, "Cooled off (" + specialty + ")");
        }
    }

    /// <summary>
    /// Try to give the cook an order, expected to fail when the cook is busy or the dish is wrong.
    /// </summary>
    /// <param name="order">Order.</param>
    /// <returns><c>true</c> if cook is accepting, <c>false</c> otherwise.</returns>
    public bool HandOrder (FoodType order)
    {
        // An angry or busy cook refuses any order without a penalty; only an idle cook given the
        // wrong dish gets angry.
        if (angryCooldown > 0)
            return false;
        
        if (cookingCooldown > 0 || mealReady)
            return false;
        
        if (order == specialty)
        {
            cookingCooldown = cookingTicks;
            ticksSinceOrder = 0; // Debug
            GMgr.VLog (this, "Accepted order, started cooking (" + specialty + ")");
            return true;
        }

        // The wrong order is refused and the clerk keeps carrying it.
        angryCooldown = angryTicks;
        ticksOfAnger = 0; // Debug
        GMgr.VLog (this, "Wrong order, getting angry! (" + specialty + ", but got " + order + ")");
        return false;
    }

    /// <summary>
    /// Try to take the meal prepared by this cook, expected to fail when the meal isn't ready.
    /// </summary>
    /// <returns><c>true</c>, if a meal was ready and retrieved, <c>false</c> otherwise.</returns>
    public bool TakeMeal ()
    {
        if (mealReady)
        {
            GMgr.VLog (this, "Meal is dispatched (" + specialty + ")");
            // The meal can be taken once; afterwards the cook becomes idle and can accept a new
            // order.
            mealReady = false;
            return true;
        }
        
        return false;
    }

    public bool IsCooking { get { return cookingCooldown > 0; } }

    public bool HasMealReady { get { return mealReady; } }

    public bool IsAngry { get { return angryCooldown > 0; } }

    // Debug
    public int TicksSinceOrder { get { return ticksSinceOrder; } }

    // Debug
    public int TicksOfAnger{ get { return ticksOfAnger; } }
}
