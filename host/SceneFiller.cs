using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The one rule that fills what a Unity scene or prefab would hold in the fields of the game's
/// scripts: every serialized field left empty gets, by its type, a child object carrying that
/// component (a button with its image and label), a blank placeholder asset, a prefab from the
/// content, or, for a script of the game that an ancestor holds, that ancestor's. Lists, arrays,
/// strings and [Serializable] classes are never null, as after Unity's deserialization.
/// </summary>
public sealed class SceneFiller
{
    private const int MaxDepth = 14;

    private readonly Content _content;
    private readonly HashSet<Component> _filled = new HashSet<Component>();

    public SceneFiller(Content content)
    {
        _content = content;
    }

    /// <summary>Makes a new object; UI objects get a RectTransform.</summary>
    public static GameObject NewObject(string name, Transform parent, bool ui)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>Adds a component with the companions that the game's code looks up beside it.</summary>
    public T Add<T>(GameObject go) where T : Component
    {
        return (T)Add(go, typeof(T));
    }

    public Component Add(GameObject go, Type type)
    {
        var component = go.GetComponent(type) ?? go.AddComponent(type);
        foreach (var companion in _content.CompanionsOf(type))
        {
            if (go.GetComponent(companion) == null)
            {
                Add(go, companion);
            }
        }
        if (component is ScrollRect scroll && scroll.content == null)
        {
            scroll.content = (RectTransform)NewObject("Content", go.transform, true).transform;
        }
        if (component is Button button && button.targetGraphic == null)
        {
            button.targetGraphic = go.GetComponent<Image>();
            if (go.GetComponentInChildren<Text>(true) == null)
            {
                NewObject("Text", go.transform, true).AddComponent<Text>();
            }
        }
        return component;
    }

    /// <summary>Fills the game's scripts on go and below it.</summary>
    public void Fill(GameObject go)
    {
        Fill(go, 0);
    }

    private void Fill(GameObject go, int depth)
    {
        if (depth > MaxDepth)
        {
            return;
        }
        foreach (var component in go.GetComponents<MonoBehaviour>())
        {
            if (_filled.Add(component))
            {
                FillFields(component, depth);
                _content.PlaceChildren(component);
            }
        }
        foreach (Transform child in go.transform)
        {
            Fill(child.gameObject, depth + 1);
        }
    }

    private static bool IsGameType(Type type)
    {
        return type.Assembly == typeof(GameController).Assembly;
    }

    private static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        for (var t = type; t != null && IsGameType(t); t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized)
                {
                    yield return f;
                }
            }
        }
    }

    private void FillFields(MonoBehaviour component, int depth)
    {
        foreach (var field in SerializedFields(component.GetType()))
        {
            object value = field.GetValue(component);
            var given = _content.Value(component, field);
            if (given != null)
            {
                field.SetValue(component, given);
                continue;
            }
            if (field.IsDefined(typeof(HideInInspector), true) || field.Name.StartsWith("_"))
            {
                field.SetValue(component, Deserialized(field.FieldType, value));
                continue;
            }
            if (IsEmpty(value))
            {
                field.SetValue(component, Provide(component, field, depth));
            }
        }
    }

    private static bool IsEmpty(object value)
    {
        switch (value)
        {
            case null:
                return true;
            case Object o:
                return !o;
            case Array a:
                return a.Length == 0;
            case IList l:
                return l.Count == 0;
            default:
                return false;
        }
    }

    /// <summary>What Unity's deserialization leaves in a field the scene did not set.</summary>
    private static object Deserialized(Type type, object value)
    {
        if (value != null)
        {
            return value;
        }
        if (type == typeof(string))
        {
            return string.Empty;
        }
        if (type.IsArray)
        {
            return Array.CreateInstance(type.GetElementType(), 0);
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return Activator.CreateInstance(type);
        }
        if (!typeof(Object).IsAssignableFrom(type) && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)
            && type.GetConstructor(Type.EmptyTypes) != null)
        {
            return Activator.CreateInstance(type);
        }
        return value;
    }

    private object Provide(MonoBehaviour owner, FieldInfo field, int depth)
    {
        var type = field.FieldType;
        if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
        {
            var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            int size = IsSceneElement(element) ? _content.SizeOf(owner, field) : 0;
            var items = new List<object>();
            for (int i = 0; i < size; i++)
            {
                var item = ProvideOne(owner, element, _content.ElementName(owner, field, i), depth);
                if (item is Component component)
                {
                    _content.SetElement(owner, field, component, i);
                }
                items.Add(item);
            }
            if (type.IsArray)
            {
                var array = Array.CreateInstance(element, size);
                for (int i = 0; i < size; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            var list = (IList)Activator.CreateInstance(type);
            items.ForEach(item => list.Add(item));
            return list;
        }
        if (IsSceneElement(type))
        {
            return ProvideOne(owner, type, field.Name, depth);
        }
        return Deserialized(type, null);
    }

    /// <summary>Field types that a scene fills: objects, components and art.</summary>
    private bool IsSceneElement(Type type)
    {
        if (!typeof(Object).IsAssignableFrom(type) || type == typeof(Object))
        {
            return false;
        }
        // Objects of play (fighters, enemies, parts, items) come from prefabs, never from here.
        return !(typeof(Component).IsAssignableFrom(type) && _content.IsSpawned(type));
    }

    private object ProvideOne(MonoBehaviour owner, Type type, string name, int depth)
    {
        bool ui = owner.transform is RectTransform;
        var parent = _content.ParentFor(owner, name);
        if (type == typeof(GameObject))
        {
            return NewObject(name, parent, ui);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // A script of the game that an ancestor holds is that one; a widget is always its own.
            if (IsGameType(type))
            {
                for (var t = owner.transform; t != null; t = t.parent)
                {
                    var held = t.GetComponent(type);
                    if (held != null)
                    {
                        return held;
                    }
                }
            }
            var child = NewObject(name, parent, ui || IsUiType(type));
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return child.transform;
            }
            var component = Add(child, type);
            foreach (var extra in _content.ExtrasOf(owner, name))
            {
                Add(child, extra);
            }
            Fill(child, depth + 1);
            return component;
        }
        // Art, sound and Spine data: a blank placeholder named after the field.
        var asset = (Object)Activator.CreateInstance(type, true);
        asset.name = name;
        return asset;
    }

    private static bool IsUiType(Type type)
    {
        return typeof(Graphic).IsAssignableFrom(type) || typeof(Selectable).IsAssignableFrom(type)
            || typeof(ScrollRect).IsAssignableFrom(type) || typeof(CanvasGroup).IsAssignableFrom(type) || IsGameType(type);
    }
}
