// Stands in for Unity's Time, Input, Screen, Application, PlayerPrefs, Resources, SystemInfo, QualitySettings, Debug and friends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime = 0.02f;

        internal static void Reset()
        {
            timeScale = 1f;
            time = deltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
        }

        /// <summary>
        /// Each frame advances by a fixed 1 / Engine.FramesPerSecond rather than by measured time
        /// as in Unity, and realtimeSinceStartup follows the same fixed steps.
        /// </summary>
        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = 1f / Engine.FramesPerSecond;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += unscaledDeltaTime;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool multiTouchEnabled = true;
        public static int touchCount { get; set; }
        public static Vector3 mousePosition { get; set; }

        // The start sets a key down for the coming frame.
        public static void PressKey(KeyCode key)
        {
            down.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void Reset()
        {
            down.Clear();
            touchCount = 0;
            mousePosition = Vector3.zero;
        }
    }

    public enum ScreenOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        AutoRotation
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        public static float dpi = 320;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait;
        public static bool autorotateToPortraitUpsideDown;
        public static bool autorotateToLandscapeLeft;
        public static bool autorotateToLandscapeRight;
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        /// <summary>
        /// Only 0 or 1 here, whereas Unity reports progress in between while loading.
        /// </summary>
        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }
    }

    public static class Application
    {
        internal static string persistentDataPath0 = Path.Combine(Path.GetTempPath(), "game-data");
        public static int targetFrameRate = -1;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;

        public static string persistentDataPath
        {
            get { return persistentDataPath0; }
        }

        /// <summary>
        /// A fixed value in this stub, whereas Unity returns the project's version setting.
        /// </summary>
        public static string version
        {
            get { return "1.0"; }
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Engine.LoadAsync(levelName);
        }

        /// <summary>
        /// Only logs in this stub, whereas Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
    }

    // Kept as lines of key, kind and value in a file under the persistent data folder.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        internal static void Reload()
        {
            values.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length < 3)
                    continue;
                if (p[1] == "i")
                    values[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
                else if (p[1] == "f")
                    values[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
                else
                    values[p[0]] = p[2];
            }
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                lines.Add(kv.Key + "\t" + kind + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>
        /// Writes the file on every set here, while Unity writes on Save or on quitting.
        /// </summary>
        static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object found;
            return registry.TryGetValue(path, out found) ? found : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        /// <summary>
        /// Unloads nothing and is done at once in this stub.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Built from the machine name here, and systemMemorySize is fixed, unlike Unity, which
        /// reads both from the device.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName.ToLowerInvariant() + "-device"; }
        }

        public static int systemMemorySize = 3072;
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Engine.Errors.Add(Convert.ToString(message));
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Engine.Errors.Add(exception.ToString());
            Console.Error.WriteLine(exception);
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            int layer;
            return Engine.layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    public class AndroidJavaObject
    {
        /// <summary>
        /// Always throws in this stub, whereas on Android Unity calls the Java method.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            throw new Exception("java.lang.ClassNotFoundException: no Android runtime here");
        }

        public T GetStatic<T>(string fieldName)
        {
            throw new Exception("java.lang.ClassNotFoundException: no Android runtime here");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so no required component gets added, unlike Unity, which adds it
        /// along with this one.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
