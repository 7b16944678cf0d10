// Stand-in for the Unity engine (not the engine itself): time, input, the application, scene
// loading, saved values and resources, written from what the game's scripts and the player call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Simulated time: deltaTime and WaitForSeconds follow timeScale, the unscaled values don't.
    /// </summary>
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float realSeconds)
        {
            unscaledDeltaTime = realSeconds;
            deltaTime = realSeconds * timeScale;
            time += deltaTime;
            realtimeSinceStartup += realSeconds;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    /// <summary>
    /// A key that the player presses is down for one frame; pressed again in the next frame, it is
    /// held.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> downLastFrame = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return down.Contains(key);
        }

        /// <summary>
        /// Only the first frame of a press: a key held on from the frame before doesn't count.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key) && !downLastFrame.Contains(key);
        }

        internal static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            downLastFrame.Clear();
            downLastFrame.UnionWith(down);
            down.Clear();
        }

        internal static void Reset()
        {
            pressed.Clear();
            down.Clear();
            downLastFrame.Clear();
        }
    }

    public enum SystemLanguage
    {
        English,
        French,
        German,
        Italian,
        Portuguese,
        Russian,
        Slovak,
        Spanish,
        Unknown,
    }

    public static class Application
    {
        public static string companyName { get; set; } = "";
        public static string version { get; set; } = "";

        /// <summary>
        /// The language of the process's culture, as LANG sets it; a language with no name here
        /// gives Unknown.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture))
                    culture = culture.Parent;
                return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            Host.quitRequested = true;
        }
    }

    /// <summary>
    /// There is no Android device here: as off Android, making one throws.
    /// </summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new PlatformNotSupportedException("There is no Android device to reach '" + className + "'.");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException();
        }

        public T GetStatic<T>(string fieldName)
        {
            throw new PlatformNotSupportedException();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>
    /// Saved values, kept in a file so that they survive a restart. filePath is the setting.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loadedFrom;

        public static string filePath { get; set; } = "playerprefs.txt";

        public static int GetInt(string key)
        {
            return Values().TryGetValue(key, out object value) && value is int i ? i : 0;
        }

        public static float GetFloat(string key)
        {
            return Values().TryGetValue(key, out object value) && value is float f ? f : 0f;
        }

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Values()[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }

        static Dictionary<string, object> Values()
        {
            if (loadedFrom == filePath)
                return values;
            values.Clear();
            loadedFrom = filePath;
            if (File.Exists(filePath))
            {
                foreach (string line in File.ReadAllLines(filePath))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3)
                        continue;
                    if (parts[1] == "int")
                        values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    else
                        values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
            }
            return values;
        }

        static void Save()
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(folder);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type = pair.Value is int ? "int" : "float";
                lines.Add(pair.Key + "\t" + type + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(filePath, lines);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The file at Resources/path.extension beside the build output, as a TextAsset.
        /// </summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder))
                return null;
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; }

        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene with that build index at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.RequestScene(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// GameController names this namespace and calls nothing in it; a namespace needs a type to
    /// exist outside its assembly.
    /// </summary>
    public static class Assert
    {
    }
}
