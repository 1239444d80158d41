// Stand-in for Unity's Time, Input, Screen, Application and PlayerPrefs: a device of 1280 x 720,
// frames of fixed length, taps typed at the start, progress kept in one plain file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    public static class Input
    {
        internal static bool down;
        public static Vector3 mousePosition;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public enum SystemLanguage { Russian, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.Unknown;

        // The scene changes at the end of the frame.
        public static void LoadLevel(int index) => Engine.pendingLoad = index;
    }

    public static class PlayerPrefs
    {
        // The store: one "key=value" line a key. Kept out of git (see .gitignore).
        public static string path = "playerprefs.txt";
        static Dictionary<string, int> store;

        internal static void Reload() => store = null;

        static Dictionary<string, int> Store => store ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        static void Save() => File.WriteAllLines(path, Store.Select(p => p.Key + "=" + p.Value));

        public static int GetInt(string key, int defaultValue = 0) => Store.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Store[key] = value; Save(); }
        public static void DeleteAll() { Store.Clear(); Save(); }
    }
}
