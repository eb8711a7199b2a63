// Stand-in for Unity's rendering and audio classes (Camera, Renderer, SpriteRenderer,
// LineRenderer, TrailRenderer, Sprite, Texture2D, Material, Shader, Light, TextMesh, AudioSource,
// AudioClip): they hold their values and draw nothing; audio says on the log what it would play.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 6.4f;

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

        private float WorldHeight => orthographicSize * 2f;
        private float WorldWidth => WorldHeight * aspect;

        /// <summary>
        /// Assumes an orthographic camera with no rotation: viewport (0.5, 0.5) maps to the
        /// camera's x and y, and viewport z is added to its z, where Unity also applies rotation
        /// and perspective.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (viewport.x - 0.5f) * WorldWidth, p.y + (viewport.y - 0.5f) * WorldHeight, p.z + viewport.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            return ViewportToWorldPoint(new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z));
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[2];
        public float widthMultiplier = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }
    }

    public class TrailRenderer : Renderer
    {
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
            // Other non-empty data counts as loaded with the size left unchanged, where Unity
            // returns false for data it cannot decode.
            return data != null && data.Length > 0;
        }
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "sprite" };
        }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;

        public Material(Shader shader)
        {
        }

        private Material() : this((Shader)null)
        {
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        private bool _playing;

        public bool isPlaying => _playing;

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
