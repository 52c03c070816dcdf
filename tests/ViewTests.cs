/*
 * Checks what the LCD shows in full scenes. LCDController holds an on/off target per segment and
 * fades each segment's alpha toward it, and OverrideOff blanks the whole screen without losing
 * those targets. The cook, guest, clerk, lives and track views are read through Play.On, which
 * returns the target rather than the faded colour. Blinking is detected with Seen, which records
 * every distinct target over a run of frames. The last tests cover the D-pad models, the console
 * tilt and the shake.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using Xunit;
using static GameplayStateManager.DPad;

/// <summary>The LCD, the views that light its segments, and the console effects.</summary>
public class ViewTests
{
    [Fact]
    public void ASegmentFadesToItsColourAndOverrideOffBlanksTheScreenUntilCleared()
    {
        // Before Gameplay no view drives the LCD.
        GameScene scene = new GameScene();
        scene.Begin();
        LCDController lcd = scene.Lcd;
        Graphic pot = scene.Segment("Cook1.imgPot");
        // Alpha is compared to five decimal places because the fade works in floats.
        Assert.Equal(lcd.offColor.a, pot.color.a, 5);

        lcd[pot] = true;
        scene.Frame();
        // One frame later the alpha lies strictly between the off and on values, so the fade is
        // gradual rather than instant.
        Assert.InRange(pot.color.a, lcd.offColor.a + 0.01f, lcd.onColor.a - 0.01f);
        scene.Wait(30);
        Assert.Equal(lcd.onColor.a, pot.color.a, 5);

        // Clearing OverrideOff brings the pot back to onColor without setting lcd[pot] again,
        // which shows that the override leaves the stored target alone.
        lcd.OverrideOff = true;
        scene.Wait(30);
        Assert.Equal(lcd.offColor.a, pot.color.a, 5);
        lcd.OverrideOff = false;
        scene.Wait(30);
        Assert.Equal(lcd.onColor.a, pot.color.a, 5);

        lcd[pot] = false;
        scene.Frame();
        Assert.InRange(pot.color.a, lcd.offColor.a + 0.01f, lcd.onColor.a - 0.01f);
        scene.Wait(30);
        Assert.Equal(lcd.offColor.a, pot.color.a, 5);
    }

    [Fact]
    public void TheCookViewShowsTheOrderFlyingTheStirringTheAngerAndTheMealWithSteam()
    {
        GameScene scene = Play.Gameplay();
        Cook cook = scene.Cooks[0];
        // An idle cook shows the pot and the stirring catch, but not the catching hand.
        Assert.True(scene.On("Cook1.imgPot") && scene.On("Cook1.imgCatchStir"));
        Assert.False(scene.On("Cook1.imgCatchHand"));

        cook.HandOrder(FoodType.Meat);
        scene.Wait(3);
        Assert.True(scene.On("Cook1.imgFlyingOrder1") && scene.On("Cook1.imgCatchHand"));
        Assert.False(scene.On("Cook1.imgStir1") || scene.On("Cook1.imgStir2"));
        scene.Until(() => cook.TicksSinceOrder >= 13);
        // The XOR requires exactly one of the two stir frames once 13 ticks have passed since the
        // order.
        Assert.True(scene.On("Cook1.imgStir1") ^ scene.On("Cook1.imgStir2"));
        Assert.False(scene.On("Cook1.imgCatchHand") || scene.On("Cook1.imgFlyingOrder1"));

        scene.Until(() => cook.HasMealReady);
        scene.Wait(3);
        Assert.True(scene.On("Cook1.imgSpecialty") && scene.On("Cook1.imgDone"));
        Assert.True(scene.On("Cook1.imgSteam1") ^ scene.On("Cook1.imgSteam2"));
        Assert.False(scene.On("Cook1.imgPot"));

        // The second cook, handed Meat, shows pouting in place of its pot.
        scene.Cooks[1].HandOrder(FoodType.Meat);
        scene.Wait(3);
        Assert.True(scene.On("Cook2.imgPouting"));
        Assert.False(scene.On("Cook2.imgPot"));
    }

    [Fact]
    public void TheGuestViewShowsArrivalHandOrderBubbleAngerEatingAndADiscardedPlate()
    {
        GameScene scene = Play.Gameplay();
        Guest guest = scene.Guests[0];
        // The shorter meal wait brings anger quickly, so the bubble blink can be checked within
        // the frame limit.
        guest.mealWaitTicks = 4;
        guest.ComeIn(FoodType.Fish);
        scene.Wait(3);
        Assert.True(scene.On("Guest1.imgArriving"));
        Assert.False(scene.On("Guest1.imgBase"));

        scene.Until(() => guest.IsWaitingToOrder);
        scene.Wait(3);
        Assert.True(scene.On("Guest1.imgBase") && scene.On("Guest1.imgHand"));
        Assert.False(scene.On("Guest1.imgOrderFish"));

        guest.TakeOrder();
        scene.Wait(3);
        Assert.True(scene.On("Guest1.imgHand") && scene.On("Guest1.imgOrderFish"));
        Assert.False(scene.On("Guest1.imgOrderMeat") || scene.On("Guest1.imgOrderCake"));
        scene.Until(() => guest.IsAngry);
        // Seeing both false and true over 8 ticks means the order bubble blinks while the guest is
        // angry.
        Assert.Equal(new[] { false, true }, Seen(scene, "Guest1.imgOrderFish", 8));

        Guest eating = scene.Guests[1];
        eating.ComeIn(FoodType.Cake);
        scene.Until(() => eating.IsWaitingToOrder);
        eating.TakeOrder();
        eating.HandMeal(FoodType.Cake);
        scene.Wait(3);
        Assert.True(scene.On("Guest2.imgPlate"));
        Assert.False(scene.On("Guest2.imgHand") || scene.On("Guest2.imgOrderCake"));

        scene.Guests[2].HandMeal(FoodType.Meat);
        // A meal handed to a seat with no guest makes the plate blink while the guest base stays
        // dark.
        Assert.Equal(new[] { false, true }, Seen(scene, "Guest3.imgPlate", 16));
        Assert.False(scene.On("Guest3.imgBase"));
    }

    [Fact]
    public void EachClerkViewLightsOnlyAtItsClerksCellWithWhatTheClerkCarries()
    {
        GameScene scene = Play.Gameplay();
        // The kitchen clerk starts at cell [2,0] with empty hands, and the hall clerk starts at
        // [0,0].
        Assert.True(scene.On("KitchenClerk[2,0].imgMain") && scene.On("KitchenClerk[2,0].imgEmptyHands"));
        Assert.False(scene.On("KitchenClerk[1,0].imgMain") || scene.On("KitchenClerk[2,0].imgMeal"));
        Assert.True(scene.On("HallClerk[0,0].imgBase") && scene.On("HallClerk[0,0].imgOrderHand"));
        Assert.False(scene.On("HallClerk[0,0].imgOrder") || scene.On("HallClerk[1,0].imgBase"));

        scene.Guests[0].ComeIn(FoodType.Meat);
        scene.Until(() => scene.Guests[0].IsWaitingToOrder);
        scene.Move(1, Right, Right, Right);
        Assert.True(scene.On("HallClerk[2,0].imgOrder") && scene.On("HallClerk[2,0].imgOrderHand"));
        Assert.False(scene.On("HallClerk[2,0].imgMealBackHand") || scene.On("HallClerk[2,0].imgErrorGuestBubble"));
        Assert.False(scene.On("HallClerk[0,0].imgBase"));

        scene.Cooks[0].HandOrder(FoodType.Meat);
        scene.Until(() => scene.Cooks[0].HasMealReady);
        // Three left pushes take the kitchen clerk to column 0, and it comes back holding the
        // meal.
        scene.Move(0, Left, Left, Left);
        scene.Wait(1);
        Assert.True(scene.On("KitchenClerk[0,0].imgMain") && scene.On("KitchenClerk[0,0].imgMeal"));
        Assert.False(scene.On("KitchenClerk[0,0].imgEmptyHands") || scene.On("KitchenClerk[0,0].imgOrder"));
        Assert.False(scene.On("KitchenClerk[2,0].imgMain"));
    }

    [Fact]
    public void LivesBlinkAfterALossAndTracksLightTheirOccupiedSlots()
    {
        GameScene scene = Play.Gameplay();
        scene.Score.ReportFail();
        scene.Wait(3);
        Assert.False(scene.On("Lives.lifeIcons[2]"));
        // After one failure the third icon goes dark, and the first icon blinks while the lives
        // are flashing; once flashing ends, the second icon stays lit.
        Assert.Equal(new[] { false, true }, Seen(scene, "Lives.lifeIcons[0]", 32));
        scene.Until(() => !scene.Score.AreLivesFlashing);
        Assert.Equal(new[] { true }, Seen(scene, "Lives.lifeIcons[1]", 32));

        scene.OrderLine.PutMeal(FoodType.Meat);
        // A meal put on the order line lights the track image at the slot it reaches, and no
        // other.
        scene.Until(() => scene.OrderLine.IsPositionOccupied(5));
        scene.Wait(3);
        Assert.True(scene.On("OrderTrack.images[5]"));
        Assert.False(scene.On("OrderTrack.images[0]") || scene.On("FoodTrack.images[5]"));
    }

    [Fact]
    public void ADPadPushTurnsItsModelAndTiltsTheConsoleAndTheShakeRisesToItsMaximum()
    {
        GameScene scene = Play.Gameplay();
        Assert.True(scene.CameraShaker.shakeStrength < scene.Gameplay.shakeMax);
        scene.Push(1, Up);
        // Pushing Up tilts only that player's model, with negative x, while the other keeps an
        // identity rotation (w equal to 1).
        Assert.True(scene.Gameplay.dpadModels[1].localRotation.x < 0);
        Assert.Equal(1.0f, scene.Gameplay.dpadModels[0].localRotation.w);
        Assert.NotEqual(0.0f, scene.Gameplay.consoleTilter.transform.localRotation.z);

        scene.Wait(150);
        // After 150 frames, both the camera shake and the console shake have risen to exactly
        // shakeMax.
        Assert.Equal(scene.Gameplay.shakeMax, scene.CameraShaker.shakeStrength);
        Assert.Equal(scene.Gameplay.shakeMax, scene.ConsoleShaker.shakeStrength);
    }

    [Fact]
    public void ATiltMovesTheConsoleAsFarAtAFrameRateAboveThePhysicsRate()
    {
        // The same tilt is run once at the normal frame time and once at a quarter of it, and the
        // highest x position over one second must agree within 10 percent.
        float[] frameTimes = { GameScene.FrameTime, GameScene.FrameTime / 4 }, peaks = new float[2];
        for (int n = 0; n < 2; ++n)
        {
            GameScene scene = Play.Gameplay();
            scene.Gameplay.consoleTilter.Tilt(new UnityEngine.Vector3(0.1f, 0, 0), UnityEngine.Vector3.zero);
            for (float time = 0; time < 1; time += frameTimes[n])
            {
                scene.Frame(frameTimes[n]);
                peaks[n] = System.Math.Max(peaks[n], scene.Gameplay.consoleTilter.transform.localPosition.x);
            }
        }
        Assert.InRange(peaks[1], peaks[0] * 0.9f, peaks[0] * 1.1f);
    }

    /// <summary>The distinct states the view set for a segment, frame by frame.</summary>
    private static bool[] Seen(GameScene scene, string segment, int ticks)
    {
        // A SortedSet puts false before true, so a result of false and true means both states were
        // seen.
        SortedSet<bool> seen = new SortedSet<bool>();
        // Two frames are run per tick, so ticks 8 scans 16 frames.
        for (int n = 0; n < 2 * ticks; ++n, scene.Frame())
            seen.Add(scene.On(segment));
        return new List<bool>(seen).ToArray();
    }
}
