// Stand-in for Unity's platform classes (Debug, Application, Screen, PlayerPrefs, Resources,
// Input, Handheld, SystemInfo): the log goes to the console, PlayerPrefs to a JSON file whose
// path a setting gives, Resources to the JSON files under the game's Resources folder, input
// to what the host sets.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where log lines go; the console unless the host or a test says otherwise.</summary>
        public static Action<LogType, string> Sink = (type, line) => Console.WriteLine(line);

        public static void Log(object message)
        {
            Sink(LogType.Log, Convert.ToString(message));
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Sink(LogType.Warning, "Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Sink(LogType.Error, "Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Sink(LogType.Exception, "Exception: " + exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f)
        {
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hungarian = 18
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static string version = "1.0";
        public static string identifier = "com.example.spaceshooter";
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground;

        public static string persistentDataPath
        {
            get { return Path.GetDirectoryName(PlayerPrefs.FilePath) ?? "."; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        /// <summary>Set when the game asks to quit; the host ends its loop.</summary>
        public static bool QuitRequested;

        public static void OpenURL(string url)
        {
            Debug.Log("[open url] " + url);
        }

        public static void Quit()
        {
            Debug.Log("[application] quit requested");
            QuitRequested = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static float dpi = 320f;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? Environment.MachineName;
        public static string deviceModel = "host";
        public static string deviceName = Environment.MachineName;
        public static string operatingSystem = Environment.OSVersion.ToString();
        public static int systemMemorySize = 4096;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("[vibrate]");
        }
    }

    /// <summary>PlayerPrefs kept in a JSON file: UNITY_PLAYERPREFS names it, else
    /// ~/.local/share/space-shooter/playerprefs.json. Each change is written through.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JToken> _values;
        private static string _filePath;

        public static string FilePath
        {
            get
            {
                return _filePath ?? (_filePath = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "space-shooter", "playerprefs.json"));
            }
            set
            {
                _filePath = value;
                _values = null;
            }
        }

        private static Dictionary<string, JToken> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, JToken>()
                        : new Dictionary<string, JToken>();
                }
                return _values;
            }
        }

        private static void Set(string key, JToken value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            var directory = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(directory);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }
        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? (string)v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) ? (float)v : defaultValue;
    }

    /// <summary>Resources.Load: a ScriptableObject from Resources/path.json next to the game
    /// (its "m_Script" names the asset's class; another type gives null); a blank placeholder for
    /// art and sound.</summary>
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Root, path + ".json");
            if (File.Exists(file))
            {
                var json = JObject.Parse(File.ReadAllText(file));
                string script = (string)json["m_Script"];
                var assetType = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(script, false)).FirstOrDefault(t => t != null);
                if (assetType == null || !type.IsAssignableFrom(assetType))
                {
                    return null;
                }
                var asset = (Object)Activator.CreateInstance(assetType, true);
                JsonConvert.PopulateObject(json.ToString(), asset, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Ignore });
                asset.name = Path.GetFileName(path);
                return asset;
            }
            if (type == typeof(Object) || type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var one = Load<T>(path);
            return one == null ? new T[0] : new[] { one };
        }

        public static void UnloadUnusedAssets()
        {
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Mouse0 = 323 }

    /// <summary>The pointer as the host drives it: one finger, which is also the mouse.</summary>
    public static class Input
    {
        private static bool _down;
        private static bool _pressedThisFrame;
        private static bool _releasedThisFrame;
        private static Vector2 _position;
        private static Vector2 _delta;
        private static bool _pendingPress;
        private static bool _pendingRelease;
        public static bool multiTouchEnabled = true;

        /// <summary>The host's pointer: down or moved at a screen pixel.</summary>
        public static void HostPointer(Vector2 position, bool down)
        {
            _delta += position - _position;
            _position = position;
            if (down && !_down)
            {
                _pendingPress = true;
            }
            if (!down && _down)
            {
                _pendingRelease = true;
            }
            _down = down;
        }

        internal static void Reset()
        {
            _down = _pressedThisFrame = _releasedThisFrame = _pendingPress = _pendingRelease = false;
            _position = _delta = Vector2.zero;
        }

        internal static void BeginFrame()
        {
            _pressedThisFrame = _pendingPress;
            _releasedThisFrame = _pendingRelease;
            _pendingPress = _pendingRelease = false;
        }

        internal static void EndFrame()
        {
            _delta = Vector2.zero;
        }

        internal static bool PressedThisFrame => _pressedThisFrame;
        internal static bool ReleasedThisFrame => _releasedThisFrame;

        public static Vector3 mousePosition => new Vector3(_position.x, _position.y, 0);
        public static bool GetMouseButton(int button) => button == 0 && _down;
        public static bool GetMouseButtonDown(int button) => button == 0 && _pressedThisFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && _releasedThisFrame;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static float GetAxis(string axisName) => 0f;

        public static int touchCount => _down || _releasedThisFrame ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            return new Touch
            {
                fingerId = 0,
                position = _position,
                deltaPosition = _delta,
                phase = _pressedThisFrame ? TouchPhase.Began : _releasedThisFrame ? TouchPhase.Ended : _delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary,
                tapCount = 1
            };
        }

        public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) };
    }
}
