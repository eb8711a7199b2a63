// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour (Unity engine):
// the object tree, component lookup, the active flag with its Awake/OnEnable/OnDisable calls
// and coroutines.
using System.Collections;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        private string _tag = "Untagged";
        /// <summary>
        /// Any int is kept in this plain field, unlike Unity, whose layer property logs an error
        /// for values outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false, components.Contains(typeof(RectTransform)))
        {
            foreach (var type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, bool detached, bool rect)
        {
            this.name = name;
            _transform = rect ? new RectTransform() : new Transform();
            Attach(_transform);
            if (!detached)
            {
                Engine.AddRoot(this);
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return _tag; }
            // Any string is stored without a check, unlike Unity, which throws when the tag is not
            // one defined for the project.
            set { _tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed)
                {
                    return false;
                }
                var parent = _transform._parent;
                return parent == null ? !_isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            _activeSelf = value;
            Engine.ActiveChanged(this, before);
        }

        internal void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
            if (component is MonoBehaviour mb)
            {
                Engine.Register(mb);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy && component is Behaviour)
            {
                Engine.ActivateComponent(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return _components.Where(c => !c._destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            foreach (var c in Walk(includeInactive))
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Walk(includeInactive).OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t._parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null && (t.gameObject.activeInHierarchy || _isAssetTree))
                {
                    return c;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            for (var t = _transform; t != null; t = t._parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    result.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return result.ToArray();
        }

        private bool _isAssetTree
        {
            get { return _transform.root.gameObject._isAsset; }
        }

        /// <summary>Components of this object and its descendants, depth first. The object itself
        /// is always searched; its descendants only while active, unless asked for (an asset's
        /// tree counts as active here).</summary>
        internal IEnumerable<Component> Walk(bool includeInactive)
        {
            var result = new List<Component>();
            if (includeInactive || activeInHierarchy || (_isAssetTree && _activeSelf))
            {
                Collect(result, includeInactive);
            }
            else
            {
                result.AddRange(_components.Where(c => !c._destroyed));
            }
            return result;
        }

        private void Collect(List<Component> result, bool includeInactive)
        {
            foreach (var c in _components)
            {
                if (!c._destroyed)
                {
                    result.Add(c);
                }
            }
            foreach (var child in _transform._children)
            {
                if (includeInactive || child.gameObject._activeSelf)
                {
                    child.gameObject.Collect(result, includeInactive);
                }
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized]
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject._transform; }
        }

        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : base.name; }
            set
            {
                if (_gameObject != null)
                {
                    _gameObject.name = value;
                }
            }
        }

        public bool CompareTag(string tag)
        {
            return _gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return _gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInParent<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized]
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool _awoken;
        [NonSerialized]
        internal bool _started;
        [NonSerialized]
        internal bool _onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Engine.Call(this, methodName, value == null ? null : new[] { value }) as IEnumerator;
            return routine == null ? null : Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutines(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
