/*
 * Checks guest timing in full scenes: an unserved guest gets angry, costs one life and leaves, and
 * its seat then stays blocked for a while. A second test checks that the scheduler seats the next
 * guest at the free seat with a dish other than Meat.
 */
using Xunit;
using static GameplayStateManager.DPad;

/// <summary>Guests left waiting, and the scheduler that seats them.</summary>
public class GuestTests
{
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AGuestLeftWaitingGetsAngryThenCostsALifeLeavesAndKeepsTheSeatEmpty(bool orderTaken)
    {
        GameScene scene = Play.Gameplay();
        Guest guest = scene.Guests[0];
        guest.ComeIn(FoodType.Meat);
        scene.Until(() => guest.IsWaitingToOrder);
        if (orderTaken)
        {
            // Three pushes by the right player leave the hall clerk carrying this guest's order,
            // and the anger must still follow.
            scene.Move(1, Right, Right, Right);
            Assert.Equal(CarryItem.Order, scene.Hall.CarryItemType);
        }

        scene.Until(() => guest.IsAngry);
        Assert.Equal(3, scene.Score.Lives);
        scene.Until(() => !guest.IsAngry);
        Assert.Equal(2, scene.Score.Lives);
        Assert.True(guest.IsLeaving);

        scene.Until(() => !guest.IsActive);
        // The seat must become free between 2*emptyTicks-10 and 2*emptyTicks+2 frames after the
        // guest goes inactive.
        scene.Wait(2 * guest.emptyTicks - 10);
        Assert.False(guest.IsFree);
        scene.Until(() => guest.IsFree, 12);
    }

    [Fact]
    public void TheSchedulerSeatsAGuestAtTheFreeSeatWantingOneOfTheScarcestDishes()
    {
        for (int run = 0; run < 10; ++run)
        {
            // With 40 guest ticks, the first guest is seated after 20 ticks.
            GameScene scene = Play.Gameplay(40);
            scene.Guests[0].ComeIn(FoodType.Cake);
            scene.Guests[2].ComeIn(FoodType.Cake);
            // In play: two meats on the lines and a fish cooking, so cake or fish are the scarcest.
            scene.OrderLine.PutMeal(FoodType.Meat);
            scene.FoodLine.PutMeal(FoodType.Meat);
            scene.Cooks[1].HandOrder(FoodType.Fish);

            // Seats 0 and 2 are taken, so seat 1 is the one the scheduler can fill.
            scene.Until(() => scene.Guests[1].IsActive, 50);
            Assert.NotEqual(FoodType.Meat, scene.Guests[1].WantedFood);
            Assert.Equal(FoodType.Cake, scene.Guests[0].WantedFood);
            Assert.Equal(FoodType.Cake, scene.Guests[2].WantedFood);
        }
    }
}
