// Stand-in for Unity UI (UnityEngine.UI: Graphic, Image, Text, Button, ScrollRect;
// UnityEngine: CanvasGroup), UnityEngine.Events (UnityEvent, UnityAction)
// and UnityEngine.EventSystems (EventSystem, EventTrigger): values are held, nothing is drawn;
// the host clicks buttons and fires triggers by name.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEventBase
    {
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);

        public void RemoveListener(UnityAction call) => _listeners.Remove(call);

        /// <summary>
        /// Only listeners added by code are called; Unity also calls the persistent ones set in the
        /// Inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool ignoreParentGroups;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public virtual void SetNativeSize()
        {
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1f;

        /// <summary>
        /// Reads sprite only and copies its rect size, where Unity uses overrideSprite when set and
        /// scales by pixels per unit.
        /// </summary>
        public override void SetNativeSize()
        {
            if (sprite != null && rectTransform != null)
            {
                rectTransform.sizeDelta = sprite.rect.size;
            }
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        public bool IsInteractable()
        {
            if (!interactable)
            {
                return false;
            }
            foreach (var group in GetComponentsInParent<CanvasGroup>(true))
            {
                if (!group.interactable)
                {
                    return false;
                }
                if (group.ignoreParentGroups)
                {
                    break;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// eventData is ignored, where Unity also requires a left-button click.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        private Vector2 _normalizedPosition = new Vector2(0, 1);

        public Vector2 normalizedPosition
        {
            get { return _normalizedPosition; }
            set
            {
                // Every set fires onValueChanged at once, even with an unchanged value, and
                // content is never moved, unlike Unity.
                _normalizedPosition = value;
                onValueChanged.Invoke(value);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return _normalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, _normalizedPosition.y); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        private static EventSystem _current;

        /// <summary>Set by the host while a pointer press began on the UI rather than the world.</summary>
        public static bool PointerOverUI;

        public static EventSystem current
        {
            // With no EventSystem in the scene one is created, where Unity's current stays null.
            get { return _current ? _current : (_current = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>()); }
            set { _current = value; }
        }

        public bool IsPointerOverGameObject()
        {
            return PointerOverUI;
        }

        /// <summary>
        /// pointerId is ignored; the answer is the flag the host sets.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return PointerOverUI;
        }
    }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
            {
                if (entry.eventID == id)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
        public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
        public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
        public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
    }

    public static class ExecuteEvents
    {
        /// <summary>Sends a pointer event to every handler of that kind on the object (the host's tap).</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, Action<T, BaseEventData> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (var handler in target.GetComponents<T>())
            {
                if (handler is Behaviour b && !b.isActiveAndEnabled)
                {
                    continue;
                }
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                }
                handled = true;
            }
            return handled;
        }

        public static readonly Action<IPointerClickHandler, BaseEventData> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static readonly Action<IPointerDownHandler, BaseEventData> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static readonly Action<IPointerUpHandler, BaseEventData> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
    }
}
