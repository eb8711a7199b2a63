// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): the parent/child tree
// and local/world position, rotation and scale. A RectTransform's anchored position is its
// local x and y (anchors at the parent's centre).
using System.Collections;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        internal void CopyLocalTo(Transform other)
        {
            other._localPosition = _localPosition;
            other._localRotation = _localRotation;
            other._localScale = _localScale;
            if (this is RectTransform r && other is RectTransform o)
            {
                o.sizeDelta = r.sizeDelta;
                o.pivot = r.pivot;
                o.anchorMin = r.anchorMin;
                o.anchorMax = r.anchorMax;
            }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = _localRotation * Vector3.Scale(_localScale, point) + _localPosition;
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = _parent == null ? point : _parent.InverseTransformPoint(point);
            p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
            return new Vector3(Divide(p.x, _localScale.x), Divide(p.y, _localScale.y), Divide(p.z, _localScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                _localRotation = _localRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z), Space.Self);
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current._children.FirstOrDefault(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t._parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool before = gameObject.activeInHierarchy;
            SetParentSilently(parent, worldPositionStays);
            Engine.ActiveChanged(gameObject, before);
        }

        /// <summary>Moves this transform under parent without running any life-cycle call.</summary>
        internal void SetParentSilently(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent && parent != null)
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            else
            {
                Engine.RemoveRoot(gameObject);
            }
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }
            else
            {
                Engine.AddRoot(gameObject);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                _localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place, where Unity reorders root objects in the scene.
            if (_parent == null)
            {
                return;
            }
            _parent._children.Remove(this);
            _parent._children.Insert(Math.Max(0, Math.Min(index, _parent._children.Count)), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(_localPosition.x, _localPosition.y); }
            set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
        }

        /// <summary>
        /// anchorMin and anchorMax are never read here: rect and the offsets assume both anchors at
        /// the parent's centre, so stretched anchors give sizes and offsets that differ from
        /// Unity's.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = value + Vector2.Scale(sizeDelta, pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = min + Vector2.Scale(sizeDelta, pivot);
            }
        }
    }
}
