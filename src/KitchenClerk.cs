/*
 * Moves the kitchen clerk over a small grid using buffered D-pad input, and acts when the clerk
 * pushes against either edge. On the left edge, each row faces the cook of the same index, taking
 * finished meals or handing over orders. On the right edge, the top row takes or returns orders at
 * the end of orderLine and the bottom row puts meals onto the start of foodLine. Together with the
 * hall clerk this closes the loop: orders travel from guest to cook, and meals travel from cook to
 * guest.
 */
using UnityEngine;

public class KitchenClerk : ControlledEntity
{
    [Header ("Related entities")]
    public Cook[] cooks;
    public OrderLine orderLine;
    public FoodLine foodLine;

    /// <summary>
    /// Row counts per column: columns 0 and 1 have rows 0 to 2, and column 2 has rows 0 and 1.
    /// </summary>
    private static readonly int[] columns = { 3, 3, 2 };
    /// <summary>
    /// InternalInitialize and SessionReset both overwrite this with the rightmost column, so the
    /// clerk starts next to the lines.
    /// </summary>
    private int horPosition = 1;

    // Entity state
    private bool hasNewInput;
    private GameplayStateManager.DPad input;
    private int vertPosition;
    private CarryItem carryItem;
    private FoodType carryFood;

    /// <summary>
    /// Buffers only the latest non-idle direction, and Tick consumes it at most once per call.
    /// </summary>
    public override void HandleInput (GameplayStateManager.DPad direction) {
        if (direction != GameplayStateManager.DPad.Idle)
        {
            input = direction;
            hasNewInput = true;
        }
    }

    protected override void InternalInitialize ()
    {
        vertPosition = 0;
        horPosition = columns.Length - 1;
    }

    protected override void SessionReset ()
    {
        hasNewInput = false;
        vertPosition = 0;
        horPosition = columns.Length - 1;
        carryItem = CarryItem.None; carryFood = FoodType.Meat;
    }

    public override void Tick (int tickID)
    {
        if (hasNewInput)
        {
            hasNewInput = false;
            int hp = horPosition, vp = vertPosition;

            if (input == GameplayStateManager.DPad.Left && horPosition == 0)
            {
                // Taking a meal
                if (carryItem == CarryItem.None)
                {
                    // The row index selects the cook, so cooks needs an entry for each of the
                    // three rows of column 0.
                    if (cooks[vertPosition].TakeMeal ())
                    {
                        carryItem = CarryItem.Meal;
                        // A meal taken from a cook is always that cook's specialty.
                        carryFood = cooks [vertPosition].specialty;
                        GMgr.VLog (this, "Picked up a meal from the cook (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                    }
                }
                // Handing up to a cook
                else if (carryItem == CarryItem.Order)
                {
                    // HandOrder fails while the cook is cooking, holding a meal or angry. A wrong
                    // dish also fails but makes the cook angry. In every failing case the order
                    // stays in hand.
                    if (cooks[vertPosition].HandOrder (carryFood))
                    {
                        // Releasing the reservation lets orderLine move the next order into its
                        // last slot.
                        orderLine.UnlockLast ();
                        carryItem = CarryItem.None;
                        GMgr.VLog (this, "Passed the order to the cook (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                    }
                }
                else
                    GMgr.VLog (this, "Can't give this to a cook (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
            }
            else if (input == GameplayStateManager.DPad.Right && horPosition == columns.Length - 1)
            {
                if (vertPosition == 0)
                {
                    // Taking from the conveyor
                    if (carryItem == CarryItem.None)
                    {
                        // Taking an order reserves the last slot of orderLine until the order
                        // reaches a cook or is put back.
                        if (orderLine.TakeMeal (out carryFood))
                        {
                            carryItem = CarryItem.Order;
                            GMgr.VLog (this, "Picked up an order (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                        }
                    }
                    // Putting back order
                    else if (carryItem == CarryItem.Order)
                    {
                        if (orderLine.PutBackMeal (carryFood))
                        {
                            carryItem = CarryItem.None;
                            GMgr.VLog (this, "Put back an order (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                        }
                    }
                    else
                        GMgr.VLog (this, "Can't use a meal here (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                }
                else
                {
                    // Putting food on the conveyor
                    if (carryItem == CarryItem.Meal)
                    {
                        // PutMeal fails while the first slot of foodLine is still occupied, and
                        // the meal then stays in hand.
                        if (foodLine.PutMeal (carryFood))
                        {
                            carryItem = CarryItem.None;
                            GMgr.VLog (this, "Put the meal down on the track (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                        }
                    }
                    else
                        GMgr.VLog (this, "Can't put this down here (" + horPosition + ", " + vertPosition + " w/ " + CarryText + ")");
                }
            }
            else if (input == GameplayStateManager.DPad.Left)
            {
                horPosition--;
                vertPosition = Mathf.Clamp (vertPosition, 0, columns [horPosition] - 1);
            }
            else if (input == GameplayStateManager.DPad.Right)
            {
                horPosition++;
                // Moving into column 2 clamps the row: pressing Right at (1, 2) gives (2, 1).
                vertPosition = Mathf.Clamp (vertPosition, 0, columns [horPosition] - 1);
            }
            else if (input == GameplayStateManager.DPad.Up)
            {
                if (vertPosition > 0)
                    vertPosition--;
            }
            else if (input == GameplayStateManager.DPad.Down)
            {
                // Down stops at the last row of the current column.
                if (vertPosition < columns [horPosition] - 1)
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
