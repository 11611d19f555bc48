// Stand-in for what the Unity engine takes from its host: the platform and language, time, taps,
// the log, PlayerPrefs (kept in a file), immediate-mode GUI, the platform's game service (Social)
// and the Android Java bridge. What a host is asked to do is printed as one line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
        Android
    }

    public enum SystemLanguage
    {
        ChineseSimplified,
        ChineseTraditional,
        English,
        Japanese,
        Unknown
    }

    public static class Application
    {
        // Set by the start: a desktop player unless it says otherwise.
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate;

        public static SystemLanguage systemLanguage
        {
            get
            {
                string ui = CultureInfo.CurrentUICulture.Name;
                return ui.StartsWith("zh") ? (ui is "zh-CN" or "zh-SG" || ui.StartsWith("zh-Hans") ? SystemLanguage.ChineseSimplified : SystemLanguage.ChineseTraditional)
                    : ui.StartsWith("ja") ? SystemLanguage.Japanese : ui.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Time
    {
        internal static double clock;
        public static float time => (float)clock;
        public static float deltaTime;
        public static float timeScale = 1;
        public static int frameCount;
    }

    public struct Touch
    {
        public int fingerId;
    }

    public static class Input
    {
        static bool tapped, down;

        // The start's tap: the mouse button (or first finger) goes down in the next frame.
        public static void Tap() => tapped = true;

        internal static void NextFrame()
        {
            down = tapped;
            tapped = false;
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static Touch GetTouch(int index) => new Touch { fingerId = index };
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, int> values;

        // The file the prefs are kept in; setting it reads what the file holds.
        public static string path
        {
            get => file;
            set
            {
                file = value;
                values = File.Exists(file)
                    ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>
    /// Immediate-mode GUI: the start's "click LABEL" and "type TEXT" wait here for the next button
    /// with that label, or the next text field, that a script draws in OnGUI.
    /// </summary>
    public static class GUILayout
    {
        public static string click, typed;

        public static bool Button(string text)
        {
            if (click != text)
            {
                return false;
            }
            click = null;
            return true;
        }

        public static string TextField(string text)
        {
            string result = typed ?? text;
            typed = null;
            return result;
        }

        public static void Label(string text)
        {
        }

        public static void Space(float pixels)
        {
        }
    }

    /// <summary>
    /// The platform's game service: it keeps the reported score and shows it.
    /// </summary>
    public static class Social
    {
        static long best;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            best = score;
            callback(true);
        }

        public static void ShowLeaderboardUI() => Debug.Log("Leaderboard: best score " + best);
    }

    /// <summary>
    /// The Java bridge. Off Android it throws, as the engine does there; on Android,
    /// UnityPlayer.currentActivity is the game's activity with its ad SDK, and a call prints itself.
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className)
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                throw new InvalidOperationException("Java classes are only available on Android");
            }
            this.className = className;
        }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(className + "." + fieldName);

        public void Call(string methodName, params object[] args) =>
            Debug.Log("Java " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
