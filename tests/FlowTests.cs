/*
 * Drives whole scenes frame by frame through the game manager's state machine: Loading to PreIntro
 * on a timer, Space into Intro and then Gameplay, three lost lives into Over, and Space back to a
 * fresh Gameplay. Most tests start from Play.Gameplay, while the first and last call Begin
 * themselves so that Loading can be observed. Quitting, the quality level and logging are checked
 * through shared statics and Console.Out.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static GameplayStateManager.DPad;

/// <summary>The game manager's states: start, game over and restart, quitting, and the options.</summary>
public class FlowTests
{
    [Fact]
    public void StartRunsLoadingAndPreIntroThenSpaceRunsIntroAndGameplay()
    {
        GameScene scene = new GameScene();
        scene.Begin();
        Assert.Equal(GameState.Loading, scene.Manager.State);
        // The intro animator stays off while loading and is switched on once PreIntro starts.
        Assert.False(scene.Manager.introAnimator.enabled);

        scene.Wait(30);
        Assert.Equal(GameState.PreIntro, scene.Manager.State);
        Assert.True(scene.PreIntroMessage.activeSelf);
        Assert.True(scene.Manager.introAnimator.enabled);

        scene.Press(KeyCode.Space);
        scene.Frame();
        Assert.Equal(GameState.Intro, scene.Manager.State);
        Assert.False(scene.PreIntroMessage.activeSelf);
        Assert.False(scene.GameplayMessage.activeSelf);

        scene.Wait(40);
        Assert.Equal(GameState.Gameplay, scene.Manager.State);
        Assert.True(scene.GameplayMessage.activeSelf);
    }

    [Fact]
    public void SkipToGameplayStartsInGameplay()
    {
        GameScene scene = Play.Gameplay();
        Assert.Equal(GameState.Gameplay, scene.Manager.State);
        Assert.True(scene.GameplayMessage.activeSelf);
        scene.Wait(3);
        Assert.Contains("Lives.lifeIcons[2]", scene.Lit());
    }

    [Fact]
    public void LosingTheThirdLifeSwitchesToOverAfter50TicksAndSpaceStartsAFreshGame()
    {
        GameScene scene = Play.Gameplay();
        scene.Score.ReportSuccess(120);
        scene.OrderLine.PutMeal(FoodType.Fish);
        scene.Move(0, Left);
        scene.Move(1, Down);
        scene.Wait(3);
        Assert.Equal("120", scene.ScoreText.text);

        scene.Score.ReportFail();
        scene.Score.ReportFail();
        // Two failures leave play running even 150 frames later; only the third ends it.
        scene.Wait(150);
        Assert.Equal(GameState.Gameplay, scene.Manager.State);
        scene.Score.ReportFail();
        // Play stops taking input at once, and the last frames stay on for 50 ticks.
        scene.Move(0, Left);
        // The kitchen clerk stays in column 1, where the earlier left push moved it from column 2,
        // so this push after the third failure is ignored.
        Assert.Equal(1, scene.Kitchen.PosX);
        // The tests count two frames per tick, so 94 frames stay short of the 50-tick delay and
        // 100 frames reach it.
        scene.Wait(94);
        Assert.Equal(GameState.Gameplay, scene.Manager.State);
        scene.Wait(6);
        Assert.Equal(GameState.Over, scene.Manager.State);
        Assert.True(scene.OverMessage.activeSelf);
        Assert.False(scene.GameplayMessage.activeSelf);

        // The screen blinks.
        bool blank = false, shown = false;
        for (int n = 0; n < 60; ++n, scene.Frame())
        {
            // Across 60 frames both an empty and a lit screen must appear, which shows blinking
            // rather than a steady screen.
            blank |= scene.Lit().Count == 0;
            shown |= scene.Lit().Count > 0;
        }
        Assert.True(blank && shown);

        scene.Press(KeyCode.Space);
        scene.Wait(3);
        Assert.Equal(GameState.Gameplay, scene.Manager.State);
        Assert.False(scene.OverMessage.activeSelf);
        Assert.Equal("0", scene.ScoreText.text);
        Assert.Equal(3, scene.Score.Lives);
        // The restart must clear the score, the lives, every order-track position and both clerks'
        // cells, and must take input again.
        for (int n = 0; n < scene.OrderLine.steps; ++n)
            Assert.False(scene.OrderLine.IsPositionOccupied(n));
        Assert.Equal((2, 0), (scene.Kitchen.PosX, scene.Kitchen.PosY));
        Assert.Equal((0, 0), (scene.Hall.PosX, scene.Hall.PosY));
        scene.Move(0, Left);
        Assert.Equal(1, scene.Kitchen.PosX);
    }

    [Fact]
    public void EscapeTwiceWithinARealSecondQuits()
    {
        GameScene scene = Play.Gameplay();
        scene.Press(KeyCode.Escape);
        // The second press comes 61 frames later, past one real second, so it starts a new count
        // instead of quitting; the third press, 50 frames after it, falls inside the second.
        scene.Wait(61);
        scene.Press(KeyCode.Escape);
        Assert.False(Application.QuitRequested);
        scene.Wait(50);
        scene.Press(KeyCode.Escape);
        Assert.True(Application.QuitRequested);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void PostProcessingIsOffOnlyAtTheLowestQuality(int level, bool on)
    {
        // The level is set before the scene is built, so the scene already sees it when it starts.
        QualitySettings.SetQualityLevel(level);
        GameScene scene = Play.Gameplay();
        Assert.Equal(on, scene.PostProcess.enabled);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheGameLogsOnlyWhenVerbose(bool verbose)
    {
        // Output is captured and restored in finally, so a failing run still leaves the shared
        // console as it was.
        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        try
        {
            GameScene scene = new GameScene();
            scene.Manager.verboseLogging = verbose;
            scene.Begin();
            scene.Wait(3);
        }
        finally
        {
            System.Console.SetOut(console);
        }
        // Carriage returns are stripped so the expected text also matches where lines end in CRLF.
        Assert.Equal(verbose ? "[GameManager] State start on: Loading\n[GameManager] State transition: Loading -> PreIntro\n" : "",
            log.ToString().Replace("\r", ""));
    }
}
