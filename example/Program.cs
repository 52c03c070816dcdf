/*
 * Command-line front end for the simulated scene. It applies the options to the game manager and
 * quality settings, calls Begin, then reads standard input line by line. Each recognised command
 * becomes frames on the scene, and show prints the state. It exits with code 0 at end of input or
 * as soon as a command makes the game ask to quit, and with 2 on a bad option.
 */
using System;
using UnityEngine;

/// <summary>
/// Starts the game on the engine stand-in and plays the commands read from standard input, one a
/// line: wait N, space, esc, left|right up|down|left|right, show.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        GameScene scene = new GameScene();
        // Options are applied before Begin, so Awake and Start already see them. --quality takes
        // the next argument as the level, and a non-number there makes int.Parse throw.
        for (int n = 0; n < args.Length; ++n)
        {
            if (args[n] == "--verbose")
                scene.Manager.verboseLogging = true;
            else if (args[n] == "--skip")
                scene.Manager.skipToGameplay = true;
            else if (args[n] == "--quality" && n + 1 < args.Length)
                QualitySettings.SetQualityLevel(int.Parse(args[++n]));
            else
            {
                Console.Error.WriteLine("usage: [--verbose] [--skip] [--quality N] < commands");
                return 2;
            }
        }

        scene.Begin();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank or whitespace-only lines give no words and are skipped silently. The direction
            // is matched ignoring case, and idle is rejected, so it is reported as an unknown
            // command.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            GameplayStateManager.DPad direction;
            if (words.Length == 2 && words[0] == "wait")
                scene.Wait(int.Parse(words[1]));
            else if (words.Length == 1 && words[0] == "space")
                scene.Press(KeyCode.Space);
            else if (words.Length == 1 && words[0] == "esc")
                scene.Press(KeyCode.Escape);
            else if (words.Length == 1 && words[0] == "show")
                Console.WriteLine(scene.Show());
            else if (words.Length == 2 && (words[0] == "left" || words[0] == "right")
                && Enum.TryParse(words[1], true, out direction) && direction != GameplayStateManager.DPad.Idle)
                scene.Push(words[0] == "left" ? 0 : 1, direction);
            else if (words.Length > 0)
                Console.Error.WriteLine("unknown command: " + line);

            // Checked after every command, so no further input is read once the game has asked to
            // quit.
            if (Application.QuitRequested)
            {
                Console.WriteLine("Application.Quit was asked: the game ends.");
                return 0;
            }
        }
        return 0;
    }
}
