/*
 * Models a conveyor of fixed slots. Items enter at slot 0, and every ticksPerStep ticks Tick
 * shifts each item one slot towards the last slot when the slot ahead is empty. A clerk takes from
 * the last slot with TakeMeal, which reserves it. Until PutBackMeal or UnlockLast clears the
 * reservation, Tick never refills that slot, so a taken item can still be returned. Count and
 * IsPositionOccupied read the slots without changing them.
 */
using UnityEngine;

public class FoodLine : GameEntity
{
    [Header("Behaviour")]
    public int steps = 6;
    public int ticksPerStep = 5;
    
    // Runtime data
    private bool[] slotFilled;
    private FoodType[] slotMeal;
    private int stepCooldown;
    private bool lastReserved;

    protected override void InternalInitialize ()
    {
        slotFilled = new bool[steps];
        slotMeal = new FoodType[steps];
    }

    protected override void SessionReset ()
    {
        // Clear the line
        lastReserved = false;
        stepCooldown = ticksPerStep;
        for (var i = 0; i < steps; i++)
            slotFilled [i] = false;
    }

    public override void Tick (int tickID)
    {
        if (stepCooldown > 0)
            stepCooldown--;

        if (stepCooldown <= 0)
        {
            stepCooldown = ticksPerStep;
            
            // Move items in the line towards the free region (exclusive)
            for (var i = steps - (lastReserved ? 2 : 1); i > 0; i--)
            {
                // Walking from the exit back to slot 1 moves a whole queue one step per shift but
                // moves no item twice. With steps 6 and lastReserved set, the walk starts at 4, so
                // slot 5 stays empty.
                if (!slotFilled [i] && slotFilled [i - 1])
                {
                    slotFilled [i] = true;
                    slotMeal [i] = slotMeal [i - 1];
                    slotFilled [i - 1] = false;
                }
            }
        }
    }

    /// <summary>
    /// Puts a meal onto the track, if possible.
    /// </summary>
    /// <returns><c>true</c> if was able to put the meal on the track, <c>false</c> otherwise.</returns>
    /// <param name="meal">Meal.</param>
    public bool PutMeal (FoodType meal)
    {
        if (slotFilled [0] == false)
        {
            slotFilled [0] = true;
            slotMeal [0] = meal;
            GMgr.VLog (this, "Added to track (" + meal + ")");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Puts the food item that was taken but not passed out.
    /// </summary>
    /// <param name="meal">Meal.</param>
    public bool PutBackMeal (FoodType meal)
    {
        // Succeeds only after a TakeMeal whose reservation is still held, so nothing else can have
        // landed in the last slot.
        if (lastReserved && !slotFilled[steps - 1])
        {
            slotFilled [steps - 1] = true;
            slotMeal [steps - 1] = meal;
            lastReserved = false;
            GMgr.VLog (this, "Returned to track (" + meal + ")");
            return true;
        }

        return false;
    }

    public bool TakeMeal (out FoodType grabbedMeal)
    {
        if (slotFilled [steps - 1])
        {
            grabbedMeal = slotMeal [steps - 1];
            slotFilled [steps - 1] = false;
            lastReserved = true;
            GMgr.VLog (this, "Removed from track (" + grabbedMeal + ")");
            return true;
        }

        // On failure the out value is only a placeholder, so callers must check the return value.
        grabbedMeal = FoodType.Meat;
        return false;
    }

    public void UnlockLast ()
    {
        lastReserved = false;
    }

    public int Count (FoodType type)
    {
        var count = 0;

        for (var i = 0; i < steps; i++)
        {
            if (slotFilled [i] && slotMeal [i] == type)
                count++;
        }

        return count;
    }

    public bool IsPositionOccupied (int pos)
    {
        return pos >= 0 && pos < steps && slotFilled [pos];
    }
}
