/*
 * Moves the hall clerk over a small grid of positions using buffered D-pad input, and acts when
 * the clerk pushes against either edge. On the left edge, the top row drops a carried order onto
 * orderLine and the bottom row takes or returns meals at the end of foodLine. On the right edge,
 * each row serves the guest of the same index, taking orders or handing over meals. The carried
 * state is one item kind plus its food type, exposed through read-only properties.
 */
using UnityEngine;

public class HallClerk : ControlledEntity
{
    [Header ("Related entities")]
    public Guest[] guests;
    public OrderLine orderLine;
    public FoodLine foodLine;

    /// <summary>
    /// Row counts per column, left to right: column 0 has rows 0 and 1, and columns 1 and 2 have
    /// rows 0 to 2.
    /// </summary>
    private static readonly int[] columns = { 2, 3, 3 };

    // Entity state
    private bool hasNewInput;
    private GameplayStateManager.DPad input;
    private int vertPosition, horPosition;
    private CarryItem carryItem;
    private FoodType carryFood;

    /// <summary>
    /// Only the latest non-idle direction is kept until the next Tick, so several presses between
    /// ticks collapse into one move.
    /// </summary>
    public override void HandleInput (GameplayStateManager.DPad direction)
    {
        if (direction != GameplayStateManager.DPad.Idle)
        {
            input = direction;
            hasNewInput = true;
        }
    }

    protected override void InternalInitialize () { }

    protected override void SessionReset ()
    {
        hasNewInput = false; 
        vertPosition = 0; horPosition = 0;
        carryItem = CarryItem.None; carryFood = FoodType.Meat;
    }

    public override void Tick (int tickID)
    {
        if (hasNewInput)
        {
            hasNewInput = false;
            // Previous position, compared at the end so that only real moves are logged.
            int hp = horPosition, vp = vertPosition;

            if (input == GameplayStateManager.DPad.Left && horPosition == 0)
            {
                if (vertPosition == 0)
                {
                    // Putting down the current order
                    if (carryItem == CarryItem.Order)
                    {
                        // If the first slot of orderLine is occupied, the order stays in hand and
                        // nothing is logged.
                        if (orderLine.PutMeal (carryFood))
                        {
                            carryItem = CarryItem.None;
                            GMgr.VLog (this, "Put the order down on the track (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                        }
                    }
                    else
                        GMgr.VLog (this, "Can't put this down here (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                }
                else
                {
                    // Taking a meal
                    if (carryItem == CarryItem.None)
                    {
                        // TakeMeal reserves the last slot of the track, and the reservation is
                        // released by UnlockLast on hand-over or by PutBackMeal. On failure
                        // TakeMeal writes a placeholder into carryFood, which is harmless because
                        // carryItem stays None.
                        if (foodLine.TakeMeal (out carryFood))
                        {
                            carryItem = CarryItem.Meal;
                            GMgr.VLog (this, "Picked up a meal (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                        }
                    }
                    // Returning a food item to the track
                    else if (carryItem == CarryItem.Meal)
                    {
                        if (foodLine.PutBackMeal (carryFood))
                        {
                            carryItem = CarryItem.None;
                            GMgr.VLog (this, "Put back aa meal (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                        }
                    }
                    else
                        GMgr.VLog (this, "Can't use an order here (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                }
            }
            else if (input == GameplayStateManager.DPad.Right && horPosition == (columns.Length - 1))
            {
                // Taking the order
                if (carryItem == CarryItem.None)
                {
                    // The row index doubles as the guest index, so guests needs at least one entry
                    // per row of the last column.
                    if (guests [vertPosition].TakeOrder ())
                    { 
                        carryItem = CarryItem.Order;
                        // The order carries the guest's wanted food, which the kitchen clerk later
                        // hands to a cook.
                        carryFood = guests [vertPosition].WantedFood;
                        GMgr.VLog (this, "Took an order from a guest (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                    }
                }
                // Handing over a food (may succeed even when the guest isn't active, to let them clear it up nicely)
                else if (carryItem == CarryItem.Meal)
                {
                    // A true result from an empty seat also drops the meal, and that frees the
                    // reserved slot on the track.
                    if (guests [vertPosition].HandMeal (carryFood))
                    {
                        carryItem = CarryItem.None;
                        foodLine.UnlockLast ();
                        GMgr.VLog (this, "Handed over a meal (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                    }
                }
                else
                    GMgr.VLog (this, "Can't hand over this to a guest (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
            }
            else if (input == GameplayStateManager.DPad.Left)
            {
                horPosition--;
                // Clamping fits the row to the new column: pressing Left at (1, 2) gives (0, 1).
                vertPosition = Mathf.Clamp (vertPosition, 0, columns[horPosition] - 1);
            }
            else if (input == GameplayStateManager.DPad.Right)
            {
                horPosition++;
                vertPosition = Mathf.Clamp (vertPosition, 0, columns[horPosition] - 1);
            }
            else if (input == GameplayStateManager.DPad.Up)
            {
                // Up and Down stop at the ends of the column instead of wrapping.
                if (vertPosition > 0)
                    vertPosition--;
            }
            else if (input == GameplayStateManager.DPad.Down)
            {
                if (vertPosition < columns[horPosition] - 1)
                    vertPosition++;
            }

            if (horPosition != hp || vertPosition != vp)
                GMgr.VLog (this, "Moved " + input + " (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
        }
    }

    public string CarryText { get {
            if (carryItem == CarryItem.None)
                return "Empty";

            return CarryFoodType + " " + CarryItemType;
    } }

    public CarryItem CarryItemType { get { return carryItem; } }

    public FoodType CarryFoodType { get { return carryFood; } }
    
    public int PosX { get { return horPosition; } }

    public int PosY { get { return vertPosition; } }
}
