// Stand-in for Unity's rendering and audio classes (Camera, Renderer, SpriteRenderer,
// LineRenderer, TrailRenderer, Sprite, Texture2D, Material, Shader, Light, TextMesh, AudioSource,
// AudioClip): they hold their values and draw nothing; audio says on the log what it would play.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 6.4f;
        public Color backgroundColor = Color.black;
        public float fieldOfView = 60f;
        public int cullingMask = -1;

        public static Camera main
        {
            get
            {
                return Engine.FindObjects(typeof(Camera), false).Cast<Camera>()
                    .FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        private float WorldHeight => orthographicSize * 2f;
        private float WorldWidth => WorldHeight * aspect;

        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (viewport.x - 0.5f) * WorldWidth, p.y + (viewport.y - 0.5f) * WorldHeight, p.z + viewport.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            return new Vector3((world.x - p.x) / WorldWidth + 0.5f, (world.y - p.y) / WorldHeight + 0.5f, world.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            return ViewportToWorldPoint(new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = WorldToViewportPoint(world);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 screen)
        {
            return new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public Material sharedMaterial;
        private Material _material;

        public Material material
        {
            get { return _material ?? (_material = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null)); }
            set { _material = value; sharedMaterial = value; }
        }

        public Material[] materials
        {
            get { return new[] { material }; }
            set { material = value.FirstOrDefault(); }
        }

        public bool isVisible => gameObject.activeInHierarchy && enabled;

        public Bounds bounds => new Bounds(transform.position, Vector3.one);
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public SpriteDrawMode drawMode;
        public Vector2 size = Vector2.one;
    }

    public enum LineTextureMode { Stretch, Tile }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[2];
        public float startWidth = 1f;
        public float endWidth = 1f;
        public float widthMultiplier = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public bool useWorldSpace = true;
        public bool loop;
        public LineTextureMode textureMode;

        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, value); }
        }

        public int numPositions
        {
            get { return positionCount; }
            set { positionCount = value; }
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            _positions = positions.ToArray();
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 1f;
        public float startWidth = 1f;
        public float endWidth;
        public bool emitting = true;

        public void Clear()
        {
        }
    }

    public class Texture : Object
    {
        public int width = 1;
        public int height = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data)
        {
            // A PNG's size sits in its header; the pixels are not kept.
            if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                return true;
            }
            return data != null && data.Length > 0;
        }
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
        public Vector2 pivot = new Vector2(50, 50);
        public float pixelsPerUnit = 100f;
        public Texture2D texture;

        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "sprite" };
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }

        public static int PropertyToID(string name)
        {
            return name.GetHashCode();
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        public Shader shader;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        public Texture mainTexture;
        public int renderQueue;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            mainTexture = source.mainTexture;
            name = source.name;
            foreach (var p in source._properties)
            {
                _properties[p.Key] = p.Value;
            }
        }

        private Material() : this((Shader)null)
        {
        }

        public void SetFloat(string name, float value) => _properties[name] = value;
        public float GetFloat(string name) => _properties.TryGetValue(name, out var v) ? (float)v : 0f;
        public void SetColor(string name, Color value) => _properties[name] = value;
        public Color GetColor(string name) => _properties.TryGetValue(name, out var v) ? (Color)v : Color.white;
        public void SetTexture(string name, Texture value) => _properties[name] = value;
        public void SetVector(string name, Vector4 value) => _properties[name] = value;
        public void SetInt(string name, int value) => _properties[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => mainTextureOffset = value;
        public void SetTextureScale(string name, Vector2 value) => mainTextureScale = value;
        public bool HasProperty(string name) => _properties.ContainsKey(name);
        public void EnableKeyword(string keyword) => _properties[keyword] = true;
        public void DisableKeyword(string keyword) => _properties.Remove(keyword);
    }

    public enum LightType { Spot, Directional, Point }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
        public Color color = Color.white;
        public LightType type = LightType.Point;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public TextAnchor anchor;
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        private bool _playing;

        public bool isPlaying => _playing;

        public float time { get; set; }

        public void Play()
        {
            _playing = true;
            Debug.Log("[audio] play " + (loop ? "loop " : string.Empty) + (clip != null ? clip.name : "(none)"));
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Debug.Log("[audio] play once " + (clip != null ? clip.name : "(none)"));
        }

        public void Stop()
        {
            if (_playing)
            {
                Debug.Log("[audio] stop " + (clip != null ? clip.name : "(none)"));
            }
            _playing = false;
        }

        public void Pause()
        {
            _playing = false;
        }

        public void UnPause()
        {
            _playing = true;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}

namespace UnityEngine.Rendering
{
    // Draw order of a group of renderers: holds its value.
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
