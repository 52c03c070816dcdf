/*
 * Runs one seat's guest as a chain of tick countdowns: arriving, waiting for a clerk to take the
 * order, waiting for the meal, then eating or getting angry, and finally leaving. Each phase hands
 * over to the next when its counter reaches zero, and a clerk calls TakeOrder and HandMeal to end
 * the waiting phases early. An angry phase ends in a failure reported to scoreMonitor, while a
 * correct meal reports a score based on the ticks still left to wait. After leaving, the seat
 * stays unavailable for emptyTicks before IsFree lets a new guest in.
 */
using UnityEngine;

public class Guest : GameEntity
{
    [Header ("Related entitites")]
    public ScoreMonitor scoreMonitor;
    
    [Header("Behaviour")]
	public int comeInTicks = 20;
	public int orderTicks = 100;
	public int orderBubbleTicks = 50;
	public int mealWaitTicks = 200;
	public int eatingTicks = 60;
	public int angerTicks = 40;
	public int leavingTicks = 20;
    public int emptyTicks = 50;
    public int mealDiscardTicks = 40;

    // Entity state
    private bool active;
    private int comeInCountdown, orderCountdown, orderBubbleCountdown, mealWaitCountdown, eatingCountdown, angerCountdown, leaveCountdown;
    private int emptyCountdown, mealDiscardCountdown;
    private FoodType orderedFood;

    protected override void InternalInitialize () { }

    /// <summary>
    /// Clears the phase and seat counters. ComeIn also calls this so that a new guest starts with
    /// no leftover phase.
    /// </summary>
    protected override void SessionReset ()
    {
        active = false;
        comeInCountdown = 0;
        orderCountdown = 0;
        orderBubbleCountdown = 0;
        mealWaitCountdown = 0;
        eatingCountdown = 0;
        angerCountdown = 0;
        leaveCountdown = 0;
        emptyCountdown = 0;
    }

    public override void Tick (int tickID)
    {
        // An inactive guest has every phase counter at 0, so only the display timers below run.
        // The branches are exclusive and ordered, so only one phase counter runs per tick.
        if (comeInCountdown > 0)
        {
            --comeInCountdown;

            if (comeInCountdown == 0)
            {
                orderCountdown = orderTicks;
                GMgr.VLog (this, "Sat down, calling the clerk (" + orderedFood + ")");
            }
        }
        else if (angerCountdown > 0)
        {
            --angerCountdown;

            if (angerCountdown == 0)
            {
                // Every anger path, whether an untaken order, a late meal or a wrong meal, ends
                // here, so every angry guest reports a failure before leaving.
                leaveCountdown = leavingTicks;
                GMgr.VLog (this, "Storming off and reporting! (" + orderedFood + ")");
                scoreMonitor.ReportFail ();
            }
        }
        else if (orderCountdown > 0)
        {
            --orderCountdown;

            if (orderCountdown == 0)
            {
                angerCountdown = angerTicks;
                GMgr.VLog (this, "Nobody came to take my order, getting angry! (" + orderedFood + ")");
            }
        }
        else if (mealWaitCountdown > 0)
        {
            --mealWaitCountdown;

            if (mealWaitCountdown == 0)
            {
                angerCountdown = angerTicks;
                GMgr.VLog (this, "Waited for my meal for too long, getting angry! (" + orderedFood + ")");
            }
        }
        else if (eatingCountdown > 0)
        {
            --eatingCountdown;

            if (eatingCountdown == 0)
            {
                leaveCountdown = leavingTicks;
                GMgr.VLog (this, "Done eating, time to leave (" + orderedFood + ")");
            }
        }
        else if (leaveCountdown > 0)
        {
            --leaveCountdown;
            
            if (leaveCountdown == 0)
            {
                active = false;
                // The seat stays blocked for emptyTicks after the guest leaves, and IsFree checks
                // this.
                emptyCountdown = emptyTicks;
                GMgr.VLog (this, "Left the premises (" + orderedFood + ")");
            }
        }

        if (orderBubbleCountdown > 0)
            --orderBubbleCountdown;

        if (emptyCountdown > 0)
            --emptyCountdown;

        if (mealDiscardCountdown > 0)
            --mealDiscardCountdown;
    }
    
    /// <summary>
    /// Should call this on a guest to put them into the area with a particular order request.
    /// </summary>
    /// <param name="food">Food.</param>
	public void ComeIn (FoodType food)
	{
		// Resetting first drops any countdown left from the previous occupant, including the
		// empty-seat delay.
		SessionReset ();

		comeInCountdown = comeInTicks;
		orderedFood = food;
        active = true;

        GMgr.VLog (this, "Guest coming in (" + orderedFood + ")");
	}

    /// <summary>
    /// Called when a clerk is bringing the food to take down the order.
    /// </summary>
    /// <returns><c>true</c>, if order was taken down, <c>false</c> otherwise.</returns>
	public bool TakeOrder ()
	{
		if (orderCountdown > 0)
		{
			// Clearing orderCountdown makes Tick skip that phase and run the meal wait from the
			// next tick.
			orderCountdown = 0;
			mealWaitCountdown = mealWaitTicks;
            orderBubbleCountdown = orderBubbleTicks;
            GMgr.VLog (this, "Got my order taken (" + orderedFood + ")");
			return true;
		}

		return false;
	}

    /// <summary>
    /// Called when the clerk is handing over food.
    /// </summary>
    /// <returns><c>true</c>, if meal was accepted, <c>false</c> otherwise.</returns>
	public bool HandMeal (FoodType meal)
	{
        // A meal brought to an empty seat is still accepted. Returning true makes the clerk drop
        // it, and it only starts the discard display timer.
        if (!active)
        {
            mealDiscardCountdown = mealDiscardTicks;
            GMgr.VLog (this, "Got the meal, discarding (" + orderedFood + ")");
            return true; // Discard despite not being active (no scoring here)
        }

		// Meals are judged only while the guest is waiting for one. In other phases false is
		// returned and the clerk keeps the meal.
		if (mealWaitCountdown > 0)
		{
			if (meal == orderedFood)
			{
				eatingCountdown = eatingTicks;
                GMgr.VLog (this, "Got the meal, now eating (" + orderedFood + ")");
                // The remaining wait decides the score: with 150 ticks left, ScoreMonitor adds 150
                // points.
                scoreMonitor.ReportSuccess (mealWaitCountdown);
			}
			else
			{
				angerCountdown = angerTicks;
				GMgr.VLog (this, "Got the wrong meal, getting angry! (" + orderedFood + ", but got " + meal + ")");
			}

			// Zeroed in both cases so that Tick moves on to eating or anger.
			mealWaitCountdown = 0;
			return true;
		}

		return false;
	}

    public FoodType WantedFood {
        get { return orderedFood; }
    }

    public bool IsActive { get { return active; } }

	/// <summary>
	/// A seat is free only once the guest has left and the empty delay has run out.
	/// </summary>
	public bool IsFree { get { return !active && emptyCountdown <= 0; } }

    public bool IsOrderBubbleActive { get { return orderBubbleCountdown > 0; } }

    public bool IsArriving { get { return comeInCountdown > 0; } }

    public bool IsLeaving { get {return leaveCountdown > 0; } }

    public bool IsEating { get { return eatingCountdown > 0; } }

    public bool IsWaitingToOrder { get { return orderCountdown > 0; } }

    public bool IsAngry { get { return angerCountdown > 0; } }

    public bool IsDiscardingMeal { get { return mealDiscardCountdown > 0; } }
}
