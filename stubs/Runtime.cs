// A plain stand-in for the Unity engine's input, time, application, logging, layer and quality
// services. The host sets this frame's keys, axes and times, and reads whether Quit was asked.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0.0f;
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>Host: holds an axis at a value until it is set again.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>Host: the key goes down in the coming frame.</summary>
        public static void SetKeyDown(KeyCode key) { keysDown.Add(key); }

        /// <summary>Host: ends the frame's key presses.</summary>
        public static void ClearKeys() { keysDown.Clear(); }

        public static void ResetInputAxes()
        {
            axes.Clear();
            keysDown.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>Host: starts a frame that lasts the given seconds.</summary>
        public static void Advance(float seconds)
        {
            deltaTime = seconds;
            unscaledDeltaTime = seconds;
            realtimeSinceStartup += seconds;
            timeSinceLevelLoad += seconds;
        }
    }

    public static class Application
    {
        /// <summary>Host: set once Quit has been asked.</summary>
        public static bool QuitRequested { get; set; }

        public static void Quit() { QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message, Object context)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class LayerMask
    {
        /// <summary>"LCD" is the first user layer, as the project's layer settings hold it.</summary>
        public static int NameToLayer(string layerName)
        {
            return layerName == "LCD" ? 8 : -1;
        }
    }

    public static class QualitySettings
    {
        // A built game starts at the highest of its six levels unless the player picks another.
        private static int level = 5;

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index) { level = index; }
    }
}
