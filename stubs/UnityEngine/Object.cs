// Stand-in for UnityEngine.Object (Unity engine): identity, the destroyed-equals-null test,
// Instantiate (a whole hierarchy with its serialized fields, references inside it remapped),
// Destroy at the end of the frame and the scene searches.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _instanceId = ++_nextId;
        private string _name = string.Empty;
        internal bool _destroyed;
        internal bool _destroyQueued;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int GetInstanceID()
        {
            return _instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            if (other is Object o)
            {
                return this == o;
            }
            return other == null && _destroyed;
        }

        public override int GetHashCode()
        {
            return _instanceId;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (t > 0f)
            {
                Engine.DestroyLater(obj, t);
                return;
            }
            Engine.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        /// <summary>
        /// Does nothing here; in Unity the target survives the loading of a new scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, position, rotation);
        }

        private static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is GameObject g ? g : (original as Component)?.gameObject;
            if (source == null)
            {
                // A plain asset (ScriptableObject, Material, Sprite...): a field-by-field copy.
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                var map = new Dictionary<Object, Object> { [original] = copy };
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var objectMap = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(source, objectMap);
            foreach (var pair in objectMap)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, objectMap);
                }
            }
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null)
            {
                t.SetParentSilently(parent, false);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
            }
            if (rotation.HasValue)
            {
                t.rotation = rotation.Value;
            }
            Engine.OnHierarchyAdded(clone);
            return original is GameObject ? clone : objectMap[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            bool isRect = source.transform is RectTransform;
            var clone = new GameObject(source.name, true, isRect);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone._activeSelf = source._activeSelf;
            map[source] = clone;
            map[source.transform] = clone.transform;
            source.transform.CopyLocalTo(clone.transform);
            foreach (var component in source._components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                if (component is Behaviour b)
                {
                    ((Behaviour)copy)._enabled = b._enabled;
                }
                clone.Attach(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform._children)
            {
                var childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform._parent = clone.transform;
                clone.transform._children.Add(childClone.transform);
            }
            return clone;
        }

        private static readonly Dictionary<Type, FieldInfo[]> _serializedFields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (_serializedFields.TryGetValue(type, out var fields))
            {
                return fields;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.FieldType.IsPointer)
                    {
                        continue;
                    }
                    bool engineOwn = t.Assembly == typeof(Object).Assembly;
                    // Unity keeps public fields and [SerializeField] private ones; the engine's own
                    // types keep their state too, since Unity serializes it natively.
                    if (engineOwn || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        if (IsSerializableType(f.FieldType) || engineOwn)
                        {
                            list.Add(f);
                        }
                    }
                }
            }
            fields = list.ToArray();
            _serializedFields[type] = fields;
            return fields;
        }

        private static bool IsSerializableType(Type type)
        {
            if (type.IsArray)
            {
                return IsSerializableType(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract || type.IsGenericTypeDefinition)
            {
                return false;
            }
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A null field of a custom serializable class stays null in the copy here, while Unity
            // serialization gives such a field a new instance with default values.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate)
            {
                return value;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // Structs, including serializable ones, are returned as they are, so object references
            // inside them are not remapped to the clone, unlike in Unity, which remaps them
            // throughout the serialized data.
            if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false)
                || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null)
            {
                return value;
            }
            var clone = Activator.CreateInstance(type, true);
            CopyFields(value, clone, map);
            return clone;
        }

        // ---- Searches ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.FindObjects(type, false).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.FindObjects(typeof(T), false).Cast<T>().ToArray();
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return Engine.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray();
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

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here; Unity's attribute keeps it in its public tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here; Unity's attribute keeps it in its public header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public class ScriptableObject : Object
    {
    }
}
