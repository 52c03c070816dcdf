using System;
using System.Linq;
using UnityEngine.UI;
using Xunit;
using DPad = GameplayStateManager.DPad;

// The game's statics (input, time, the console) are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helpers over the example's scene and frame loop.</summary>
public static class Play
{
    /// <summary>A scene started straight into Gameplay, seating a guest every guestTicks, the
    /// first after half of it; by default none comes for a long while.</summary>
    public static GameScene Gameplay(int guestTicks = 100000)
    {
        GameScene scene = new GameScene();
        scene.Manager.skipToGameplay = true;
        scene.Scheduler.newGuestMinTicks = scene.Scheduler.newGuestMaxTicks = guestTicks;
        scene.Begin();
        return scene;
    }

    /// <summary>Frames until the condition holds; fails past the limit.</summary>
    public static void Until(this GameScene scene, Func<bool> condition, int frames = 2000)
    {
        for (int n = 0; !condition(); ++n)
        {
            Assert.True(n < frames, "condition not reached");
            scene.Frame();
        }
    }

    /// <summary>D-pad pushes of one player (0 left, 1 right), each acted on at the next tick.</summary>
    public static void Move(this GameScene scene, int player, params DPad[] directions)
    {
        foreach (DPad direction in directions)
            scene.Push(player, direction);
    }

    public static Graphic Segment(this GameScene scene, string name)
    {
        return scene.Lcd.GetComponentsInChildren<Graphic>().Single(g => g.name == name);
    }

    /// <summary>What the view set for the named segment (its target, before the fade).</summary>
    public static bool On(this GameScene scene, string segment)
    {
        return scene.Lcd[scene.Segment(segment)];
    }
}
