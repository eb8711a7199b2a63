// Stand-in for Unity's platform classes (Debug, Application, Screen, PlayerPrefs, Resources,
// Input, Handheld): the log goes to the console, PlayerPrefs to a JSON file whose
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

        public static void LogError(object message)
        {
            Sink(LogType.Error, "Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Sink(LogType.Exception, "Exception: " + exception);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// platform is a settable field fixed at LinuxPlayer here, where Unity reports the platform
        /// the player actually runs on and does not let code set it.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static void OpenURL(string url)
        {
            // Only logs the address; nothing is opened, unlike Unity.
            Debug.Log("[open url] " + url);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is a fixed 720 by 1280 that code may overwrite, where Unity reports the real
        /// screen size.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // Only logs; no device vibrates, unlike Unity.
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

        /// <summary>
        /// Every set rewrites the whole file at once, where Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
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
        public static void SetString(string key, string value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? (string)v : defaultValue;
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
            // A missing file gives a new blank object of the asked type, for example a Texture2D
            // or AudioClip, where Unity returns null; only Object, abstract types, components,
            // GameObjects and ScriptableObjects give null here.
            if (type == typeof(Object) || type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }
    }

    public struct Touch
    {
        public int fingerId;
    }

    /// <summary>The pointer as the host drives it: one finger, which is also the mouse.</summary>
    public static class Input
    {
        private static bool _down;
        private static bool _pressedThisFrame;
        private static bool _releasedThisFrame;
        private static Vector2 _position;
        private static bool _pendingPress;
        private static bool _pendingRelease;

        /// <summary>The host's pointer: down or moved at a screen pixel.</summary>
        public static void HostPointer(Vector2 position, bool down)
        {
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
            _position = Vector2.zero;
        }

        internal static void BeginFrame()
        {
            _pressedThisFrame = _pendingPress;
            _releasedThisFrame = _pendingRelease;
            _pendingPress = _pendingRelease = false;
        }

        internal static bool PressedThisFrame => _pressedThisFrame;
        internal static bool ReleasedThisFrame => _releasedThisFrame;

        public static Vector3 mousePosition => new Vector3(_position.x, _position.y, 0);
        public static bool GetMouseButton(int button) => button == 0 && _down;
        public static bool GetMouseButtonDown(int button) => button == 0 && _pressedThisFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && _releasedThisFrame;

        /// <summary>
        /// The mouse counts as one touch while held and in the frame of its release, where Unity's
        /// touchCount counts only real touches.
        /// </summary>
        public static int touchCount => _down || _releasedThisFrame ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            // The index is ignored and fingerId is always 0.
            return new Touch
            {
                fingerId = 0
            };
        }

        public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) };
    }
}
