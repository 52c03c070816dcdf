using UnityEngine;

/// <summary>
/// Spawns guests at random intervals and chooses dishes that are scarce in play.
/// </summary>
public class GuestScheduler : GameEntity
{       
    // Static
    private static readonly FoodType[] FoodTypes = (FoodType[])System.Enum.GetValues (typeof(FoodType));

    // Structure decls
    struct FoodSlot {
        public FoodType Type;
        public int Count;
    };

    // Entity state
    private int guestCountdown;

    // Access cache
    private int[] slotCache;
    private FoodSlot[] foodCache;

    [Header ("Related entities")]
    public Guest[] guests;
    public Cook[] cooks;
	public OrderLine orderLine;
	public FoodLine foodLine;
    public KitchenClerk kitchenClerk;
    public HallClerk hallClerk;

    [Header("Timing")]
    public int newGuestMinTicks = 50;
    public int newGuestMaxTicks = 100;

    protected override void InternalInitialize ()
    {
        slotCache = new int[guests.Length];
        foodCache = new FoodSlot[FoodTypes.Length];

        SessionReset ();
    }

    protected override void SessionReset ()
    {
        // The first guest comes sooner, after half a normal interval.
        guestCountdown = Random.Range (newGuestMinTicks, newGuestMaxTicks) / 2;
    }
    
    public override void Tick (int tickID)
    {
        --guestCountdown;
        if (guestCountdown <= 0)
        {
            // Random.Range with ints excludes the maximum, so intervals run from newGuestMinTicks
            // to newGuestMaxTicks minus one.
            guestCountdown = Random.Range (newGuestMinTicks, newGuestMaxTicks);
            
            // Try to schedule a guest
			if (!TryToScheduleAGuest ())
				guestCountdown /= 2;
        }
    }

    private bool TryToScheduleAGuest ()
    {
        // Retrieve list of free guests
        var cachedSlots = 0;
        for (var i = 0; i < guests.Length; i++)
        {
            if (guests [i].IsFree)
                slotCache [cachedSlots++] = i;
        }

        if (cachedSlots == 0)
            return false;

        // Retrieve food occurence count to pick a fair food
        var foodToRequest = FoodType.Meat;
        for (var i = 0; i < FoodTypes.Length; i++)
        {
            foodCache [i].Type = FoodTypes [i];
            foodCache [i].Count = 0;

            // Indexing by the enum cast assumes food values run from 0 in declaration order.
            foodCache [i].Count += orderLine.Count ((FoodType)i);
            foodCache [i].Count += foodLine.Count ((FoodType)i);
        }
            
        for (var cookIndex = 0; cookIndex < cooks.Length; cookIndex++)
    	{
        	// A cook who is busy or has a meal ready counts as one of that dish in play.
        	if (cooks [cookIndex].IsCooking || cooks [cookIndex].HasMealReady)
            	foodCache [(int)cooks [cookIndex].specialty].Count++;
		}

		// Carried items also count
        if (kitchenClerk.CarryItemType != CarryItem.None)
        	foodCache [(int)kitchenClerk.CarryFoodType].Count++;

        if (hallClerk.CarryItemType != CarryItem.None)
        	foodCache [(int)hallClerk.CarryFoodType].Count++;

		// Check if all food counts are the same
		var noPreference = true;
		// With all counts equal there is nothing to balance, so any dish is chosen.
		for (var i = 0; i < FoodTypes.Length - 1; i++)
		{
			if (foodCache[i].Count != foodCache[i + 1].Count)
			{
				noPreference = false;
				break;
			}
		}

		if (noPreference)
		{
			// If there is no clear preference, set a random food
			foodToRequest = FoodTypes [Random.Range (0, FoodTypes.Length)];
		}
		else
		{
			// Sort the order count list so the most wanted is at the top
            System.Array.Sort (foodCache, (a,b) => { return a.Count.CompareTo (b.Count); });

			// Pick a food from the more half (exclusive)
			foodToRequest = foodCache [Random.Range (0, FoodTypes.Length / 2 + 1)].Type;
		}

		// Set a random guest on a free seat
		var slotIndex = slotCache [Random.Range (0, cachedSlots)];
        // ComeIn resets the guest, so any leftover timers on the seat are cleared.
        guests [slotIndex].ComeIn (foodToRequest);
		
		return true;
    }
}
