// Stand-in for Unity's 2D physics (Collider2D and its shapes, Physics2D, LayerMask):
// no dynamics, only overlap tests. Each frame overlapping colliders, at least one a trigger, get
// OnTriggerEnter2D/Stay2D/Exit2D; rays hit the colliders of the layers asked for; a press or
// release of the pointer over a collider calls its OnMouseDown/OnMouseUp.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly List<string> _names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI"
        };

        public static int NameToLayer(string layerName)
        {
            // A name that is not known yet becomes a new layer here, unlike Unity, which returns
            // -1 for an undefined layer name.
            int index = _names.IndexOf(layerName);
            if (index < 0)
            {
                _names.Add(layerName);
                index = _names.Count - 1;
            }
            return index;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 WorldCenter()
        {
            return transform.TransformPoint(offset);
        }

        internal Vector2 Scale()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
        }

        /// <summary>The world-space box around the shape.</summary>
        internal virtual Rect WorldRect()
        {
            Vector2 c = WorldCenter();
            return new Rect(c.x, c.y, 0, 0);
        }

        internal virtual bool IsCircle => false;

        internal virtual float WorldRadius => 0f;

        public bool OverlapPoint(Vector2 point)
        {
            if (IsCircle)
            {
                return (point - WorldCenter()).sqrMagnitude <= WorldRadius * WorldRadius;
            }
            Rect r = WorldRect();
            return point.x >= r.xMin && point.x <= r.xMax && point.y >= r.yMin && point.y <= r.yMax;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Rect WorldRect()
        {
            Vector2 s = Vector2.Scale(size, Scale());
            // A rotated box counts as the box around its four corners.
            Vector3 half = new Vector3(s.x / 2, s.y / 2);
            Quaternion rot = transform.rotation;
            Vector2 a = rot * half;
            Vector2 b = rot * new Vector3(half.x, -half.y);
            float ex = Math.Max(Math.Abs(a.x), Math.Abs(b.x));
            float ey = Math.Max(Math.Abs(a.y), Math.Abs(b.y));
            Vector2 c = WorldCenter();
            return new Rect(c.x - ex, c.y - ey, ex * 2, ey * 2);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool IsCircle => true;

        internal override float WorldRadius
        {
            get
            {
                Vector2 s = Scale();
                return radius * Math.Max(s.x, s.y);
            }
        }

        internal override Rect WorldRect()
        {
            Vector2 c = WorldCenter();
            float r = WorldRadius;
            return new Rect(c.x - r, c.y - r, r * 2, r * 2);
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        /// <summary>The box around the points.</summary>
        internal override Rect WorldRect()
        {
            // Overlap and ray tests use this whole box, so a slanted edge here also covers the
            // area beside its line, where Unity's edge collider reports nothing.
            if (points == null || points.Length == 0)
            {
                return new Rect(WorldCenter(), Vector2.zero);
            }
            var world = points.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
            float minX = world.Min(p => p.x), maxX = world.Max(p => p.x);
            float minY = world.Min(p => p.y), maxY = world.Max(p => p.y);
            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();
        private static GameObject _mouseTarget;

        internal static void Reset()
        {
            _touching.Clear();
            _mouseTarget = null;
        }

        private static List<Collider2D> LiveColliders()
        {
            var result = new List<Collider2D>();
            foreach (var root in Engine.Roots.ToArray())
            {
                foreach (var c in root.Walk(false))
                {
                    if (c is Collider2D collider && collider.enabled && collider.gameObject.activeInHierarchy)
                    {
                        result.Add(collider);
                    }
                }
            }
            return result;
        }

        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a.IsCircle && b.IsCircle)
            {
                float r = a.WorldRadius + b.WorldRadius;
                return (a.WorldCenter() - b.WorldCenter()).sqrMagnitude <= r * r;
            }
            if (a.IsCircle || b.IsCircle)
            {
                var circle = a.IsCircle ? a : b;
                var box = a.IsCircle ? b : a;
                Rect r = box.WorldRect();
                Vector2 c = circle.WorldCenter();
                float nx = Mathf.Clamp(c.x, r.xMin, r.xMax), ny = Mathf.Clamp(c.y, r.yMin, r.yMax);
                float dx = c.x - nx, dy = c.y - ny;
                return dx * dx + dy * dy <= circle.WorldRadius * circle.WorldRadius;
            }
            Rect ra = a.WorldRect(), rb = b.WorldRect();
            return ra.xMin <= rb.xMax && rb.xMin <= ra.xMax && ra.yMin <= rb.yMax && rb.yMin <= ra.yMax;
        }

        /// <summary>One physics step: trigger calls, then the pointer's mouse calls.</summary>
        internal static void Step()
        {
            if (Time.deltaTime > 0f)
            {
                StepTriggers();
            }
            StepMouse();
        }

        private static void StepTriggers()
        {
            var colliders = LiveColliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                var a = colliders[i];
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var b = colliders[j];
                    // Any two live colliders can form a trigger pair here, while Unity sends
                    // trigger messages only when at least one of them has a Rigidbody2D.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlaps(a, b))
                    {
                        now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                    }
                }
            }
            var previous = _touching;
            _touching = now;
            foreach (var pair in now)
            {
                string message = previous.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(pair, message);
            }
            foreach (var pair in previous)
            {
                // A pair that ended because a collider was destroyed, disabled or deactivated gets
                // no OnTriggerExit2D here, while Unity by default (Physics2D.callbacksOnDisable)
                // still sends one.
                if (!now.Contains(pair) && pair.Item1 && pair.Item2 && pair.Item1.enabled && pair.Item2.enabled
                    && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                {
                    Send(pair, "OnTriggerExit2D");
                }
            }
        }

        private static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            if (pair.a && pair.b)
            {
                Engine.SendTo(pair.a.gameObject, message, pair.b);
            }
            if (pair.a && pair.b)
            {
                Engine.SendTo(pair.b.gameObject, message, pair.a);
            }
        }

        private static void StepMouse()
        {
            if (Input.PressedThisFrame && Camera.main != null)
            {
                Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Colliders on the Ignore Raycast layer can receive mouse calls here, while Unity
                // leaves them out of OnMouseDown and the other mouse events.
                var hit = LiveColliders().Where(c => c.OverlapPoint(point)).OrderBy(c => c.transform.position.z).FirstOrDefault();
                _mouseTarget = hit != null ? hit.gameObject : null;
                if (_mouseTarget != null)
                {
                    Engine.SendTo(_mouseTarget, "OnMouseDown");
                }
            }
            else if (_mouseTarget != null && Input.GetMouseButton(0))
            {
                Engine.SendTo(_mouseTarget, "OnMouseDrag");
            }
            if (Input.ReleasedThisFrame && _mouseTarget != null)
            {
                var target = _mouseTarget;
                _mouseTarget = null;
                Engine.SendTo(target, "OnMouseUp");
            }
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var collider in LiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                float? t = RayEnter(collider, origin, dir);
                if (t.HasValue && t.Value <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = collider, distance = t.Value, point = origin + dir * t.Value });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }

        /// <summary>Distance along the ray at which it enters the shape, or null.</summary>
        private static float? RayEnter(Collider2D collider, Vector2 origin, Vector2 dir)
        {
            if (collider.IsCircle)
            {
                Vector2 m = origin - collider.WorldCenter();
                float r = collider.WorldRadius;
                float c = m.sqrMagnitude - r * r;
                if (c <= 0f)
                {
                    return 0f;
                }
                float b = Vector2.Dot(m, dir);
                float disc = b * b - c;
                if (b > 0f || disc < 0f)
                {
                    return null;
                }
                return -b - (float)Math.Sqrt(disc);
            }
            Rect rect = collider.WorldRect();
            if (rect.xMin <= origin.x && origin.x <= rect.xMax && rect.yMin <= origin.y && origin.y <= rect.yMax)
            {
                return 0f;
            }
            float tMin = 0f, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y;
                float d = axis == 0 ? dir.x : dir.y;
                float min = axis == 0 ? rect.xMin : rect.yMin;
                float max = axis == 0 ? rect.xMax : rect.yMax;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < min || o > max)
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return null;
                }
            }
            return tMin;
        }
    }
}
