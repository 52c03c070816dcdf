/*
 * Drives a full game scene through gameplay with d-pad pushes and checks the two clerks' movement,
 * a complete service from order to meal with its score, and how cooks and guests react to wrong or
 * misplaced items. Scenes come from Play.Gameplay, and the tests read the clerks, cooks, guests
 * and lines that GameScene exposes. Some tests set up a case by putting an order or meal straight
 * onto a line or by calling a guest or the score monitor directly.
 */
using System;
using Xunit;
using static GameplayStateManager.DPad;

/// <summary>The clerks: moving on their grids, a full service, and the mistakes they can make.</summary>
public class ClerkTests
{
    [Fact]
    public void KitchenClerkMovesOnColumnsOfThreeThreeTwoFromTheRightColumn()
    {
        GameScene scene = Play.Gameplay();
        Assert.Equal((2, 0), (scene.Kitchen.PosX, scene.Kitchen.PosY));
        // The kitchen clerk starts at (2,0). Down, Down gives (2,1), since column 2 has only rows
        // 0 and 1. Left, Down, Down gives (1,1), then (1,2), then stays at (1,2). Right into the
        // shorter column lands on (2,1). Up, Up, Left, Left gives (2,0) twice, then (1,0) and
        // (0,0).
        scene.Move(0, Down, Down);
        Assert.Equal((2, 1), (scene.Kitchen.PosX, scene.Kitchen.PosY));
        scene.Move(0, Left, Down, Down);
        Assert.Equal((1, 2), (scene.Kitchen.PosX, scene.Kitchen.PosY));
        scene.Move(0, Right);
        Assert.Equal((2, 1), (scene.Kitchen.PosX, scene.Kitchen.PosY));
        scene.Move(0, Up, Up, Left, Left);
        Assert.Equal((0, 0), (scene.Kitchen.PosX, scene.Kitchen.PosY));
    }

    [Fact]
    public void HallClerkMovesOnColumnsOfTwoThreeThree()
    {
        GameScene scene = Play.Gameplay();
        Assert.Equal((0, 0), (scene.Hall.PosX, scene.Hall.PosY));
        // The hall clerk starts at (0,0) on columns of 2, 3 and 3 rows. Down, Down stops at (0,1).
        // Right, Down, Down reaches (1,2). Left into column 0 drops to its last row, (0,1). Right,
        // Right, Up, Up ends at (2,0).
        scene.Move(1, Down, Down);
        Assert.Equal((0, 1), (scene.Hall.PosX, scene.Hall.PosY));
        scene.Move(1, Right, Down, Down);
        Assert.Equal((1, 2), (scene.Hall.PosX, scene.Hall.PosY));
        scene.Move(1, Left);
        Assert.Equal((0, 1), (scene.Hall.PosX, scene.Hall.PosY));
        scene.Move(1, Right, Right, Up, Up);
        Assert.Equal((2, 0), (scene.Hall.PosX, scene.Hall.PosY));
    }

    [Fact]
    public void PushesInARowActOnceEach()
    {
        GameScene scene = Play.Gameplay();
        // Each push is released before the next, so four pushes make four steps: (1,0), (2,0),
        // (2,1), (2,2).
        scene.Move(1, Right, Right, Down, Down);
        Assert.Equal((2, 2), (scene.Hall.PosX, scene.Hall.PosY));
    }

    [Fact]
    public void AFullServiceScoresTheRemainingWaitInTens()
    {
        GameScene scene = Play.Gameplay(600);
        scene.Until(() => Array.Exists(scene.Guests, g => g.IsWaitingToOrder));
        int seat = Array.FindIndex(scene.Guests, g => g.IsWaitingToOrder);
        Guest guest = scene.Guests[seat];
        int dish = (int)guest.WantedFood;

        // The hall clerk takes the order and puts it on the order line.
        scene.Move(1, Right, Right);
        for (int n = 0; n < seat; ++n)
            scene.Move(1, Down);
        scene.Move(1, Right);
        Assert.Equal(CarryItem.Order, scene.Hall.CarryItemType);
        float ordered = UnityEngine.Time.realtimeSinceStartup;
        scene.Move(1, Left, Left, Up, Left);
        Assert.Equal(CarryItem.None, scene.Hall.CarryItemType);

        // The kitchen clerk takes it to the cook of that dish, and the meal to the food line.
        scene.Until(() => scene.OrderLine.IsPositionOccupied(scene.OrderLine.steps - 1));
        scene.Move(0, Right, Left, Left);
        for (int n = 0; n < dish; ++n)
            scene.Move(0, Down);
        scene.Move(0, Left);
        Assert.True(scene.Cooks[dish].IsCooking);
        scene.Until(() => scene.Cooks[dish].HasMealReady);
        scene.Move(0, Left);
        Assert.Equal(CarryItem.Meal, scene.Kitchen.CarryItemType);
        scene.Move(0, Right, Right, Down, Right);
        Assert.Equal(CarryItem.None, scene.Kitchen.CarryItemType);

        // The hall clerk takes the meal and hands it to the guest.
        scene.Until(() => scene.FoodLine.IsPositionOccupied(scene.FoodLine.steps - 1));
        scene.Move(1, Down, Left, Right, Right, Up);
        for (int n = 0; n < seat; ++n)
            scene.Move(1, Down);
        scene.Move(1, Right);
        Assert.True(guest.IsEating);
        // The remaining wait is taken as mealWaitTicks less 30 ticks per second elapsed since the
        // order was taken. The score must lie within ten of that value rounded down to tens and be
        // a multiple of ten; for example, 157 left allows 140 to 160.
        int score = scene.Score.Score, left = guest.mealWaitTicks - (int)((UnityEngine.Time.realtimeSinceStartup - ordered) * 30);
        Assert.InRange(score, left / 10 * 10 - 10, left / 10 * 10 + 10);
        Assert.Equal(0, score % 10);
        // A few frames let the score view copy the new score into its text.
        scene.Wait(3);
        Assert.Equal(score.ToString(), scene.ScoreText.text);
        Assert.Equal(3, scene.Score.Lives);
    }

    [Fact]
    public void TheScoreIsTheRemainingWaitRoundedDownToTensAndAtLeastTen()
    {
        GameScene scene = Play.Gameplay();
        // 159 rounds down to 150; 9 would round to 0 but counts as the minimum of 10, giving 160.
        scene.Score.ReportSuccess(159);
        Assert.Equal(150, scene.Score.Score);
        scene.Score.ReportSuccess(9);
        Assert.Equal(160, scene.Score.Score);
    }

    [Fact]
    public void AnOrderForAnotherDishAngersTheCookWhoRefusesOrdersUntilCooledOff()
    {
        GameScene scene = Play.Gameplay();
        Cook meatCook = scene.Cooks[0];
        scene.OrderLine.PutMeal(FoodType.Fish);
        scene.Until(() => scene.OrderLine.IsPositionOccupied(scene.OrderLine.steps - 1));
        // The fish order handed to Cooks[0], the meat cook, angers that cook and stays with the
        // kitchen clerk.
        scene.Move(0, Right, Left, Left, Left);
        Assert.True(meatCook.IsAngry);
        Assert.Equal(CarryItem.Order, scene.Kitchen.CarryItemType);
        Assert.False(meatCook.HandOrder(FoodType.Meat));

        scene.Until(() => !meatCook.IsAngry);
        Assert.True(meatCook.HandOrder(FoodType.Meat));
        // A busy cook refuses without getting angry.
        Assert.False(meatCook.HandOrder(FoodType.Fish));
        Assert.False(meatCook.IsAngry);
    }

    [Fact]
    public void AMealForAnEmptySeatIsDiscardedAndAWrongMealAngersTheGuestAndCostsALife()
    {
        GameScene scene = Play.Gameplay();
        Guest guest = scene.Guests[0];
        guest.ComeIn(FoodType.Cake);
        scene.Until(() => guest.IsWaitingToOrder);
        guest.TakeOrder();

        int last = scene.FoodLine.steps - 1;
        scene.FoodLine.PutMeal(FoodType.Fish);
        scene.Until(() => scene.FoodLine.IsPositionOccupied(last));
        // The hall clerk takes the fish meal and offers it at seat 1, which is empty, so the meal
        // is discarded there and no life is lost.
        scene.Move(1, Down, Left, Right, Right, Right);
        Assert.Equal(CarryItem.None, scene.Hall.CarryItemType);
        Assert.True(scene.Guests[1].IsDiscardingMeal);
        Assert.Equal(3, scene.Score.Lives);

        // The line's last slot was freed, so the next meal reaches it.
        scene.FoodLine.PutMeal(FoodType.Fish);
        scene.Until(() => scene.FoodLine.IsPositionOccupied(last));
        scene.Move(1, Left, Left, Left, Right, Right, Up, Right);
        Assert.Equal(CarryItem.None, scene.Hall.CarryItemType);
        Assert.True(guest.IsAngry);
        // The wrong meal angers guest 0, who wants cake, but the life is only taken once the anger
        // ends.
        Assert.Equal(3, scene.Score.Lives);
        scene.Until(() => !guest.IsAngry);
        Assert.Equal(2, scene.Score.Lives);
        Assert.Equal(0, scene.Score.Score);
    }

    [Fact]
    public void AnOrderOrAMealPutBackReturnsToTheLinesLastSlot()
    {
        GameScene scene = Play.Gameplay();
        int last = scene.OrderLine.steps - 1;
        scene.OrderLine.PutMeal(FoodType.Meat);
        scene.FoodLine.PutMeal(FoodType.Cake);
        scene.Until(() => scene.OrderLine.IsPositionOccupied(last) && scene.FoodLine.IsPositionOccupied(last));

        // From its start in column 2, the kitchen clerk's Right takes from the order line's last
        // slot, and the hall clerk at (0,1) does the same on the food line with Left; repeating
        // the push while carrying puts the item back.
        scene.Move(0, Right);
        scene.Move(1, Down, Left);
        Assert.False(scene.OrderLine.IsPositionOccupied(last));
        Assert.False(scene.FoodLine.IsPositionOccupied(last));
        scene.Move(0, Right);
        scene.Move(1, Left);
        Assert.True(scene.OrderLine.IsPositionOccupied(last));
        Assert.True(scene.FoodLine.IsPositionOccupied(last));
        Assert.Equal(CarryItem.None, scene.Kitchen.CarryItemType);
        Assert.Equal(CarryItem.None, scene.Hall.CarryItemType);
    }
}
