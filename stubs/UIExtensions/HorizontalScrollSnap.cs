// Stand-in for Unity UI Extensions' HorizontalScrollSnap (UnityEngine.UI.Extensions): the pages are
// the scroll rect content's children, laid side by side one view wide; GoToScreen and a horizontal
// drag of the pointer snap straight to a page (no glide) and raise the change events.

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        [Serializable]
        public class SelectionChangeStartEvent : UnityEngine.Events.UnityEvent
        {
        }

        [Serializable]
        public class SelectionChangeEndEvent : UnityEngine.Events.UnityEvent<int>
        {
        }

        /// <summary>The pages; when left empty, the content's children.</summary>
        public GameObject[] ChildObjects = new GameObject[0];

        public SelectionChangeStartEvent OnSelectionChangeStartEvent = new SelectionChangeStartEvent();

        public SelectionChangeEndEvent OnSelectionChangeEndEvent = new SelectionChangeEndEvent();

        /// <summary>The page shown.</summary>
        [NonSerialized]
        public int _currentPage;

        /// <summary>The width of a page: the width of the view.</summary>
        [NonSerialized]
        public float _childSize;

        [NonSerialized]
        private ScrollRect _scrollRect;

        /// <summary>The ScrollRect beside it (added if missing, as Unity's RequireComponent would).</summary>
        public ScrollRect _scroll_rect
        {
            get
            {
                if (!_scrollRect)
                {
                    _scrollRect = GetComponent<ScrollRect>();
                    if (!_scrollRect)
                    {
                        _scrollRect = gameObject.AddComponent<ScrollRect>();
                    }
                }
                return _scrollRect;
            }
        }

        private void Awake()
        {
            var content = _scroll_rect.content;
            if ((ChildObjects == null || ChildObjects.Length == 0) && content)
            {
                ChildObjects = new GameObject[content.childCount];
                for (int i = 0; i < content.childCount; i++)
                {
                    ChildObjects[i] = content.GetChild(i).gameObject;
                }
            }
            var view = transform as RectTransform;
            _childSize = view ? view.rect.width : 0f;
            // Each page's pivot is at its left edge, one page width after the previous one.
            for (int i = 0; i < ChildObjects.Length; i++)
            {
                if (ChildObjects[i].transform is RectTransform page)
                {
                    page.pivot = new Vector2(0f, 0.5f);
                }
                ChildObjects[i].transform.localPosition = new Vector3(i * _childSize, 0f, 0f);
            }
            MoveContentTo(_currentPage);
        }

        [NonSerialized]
        private Vector3 _pressPosition;

        /// <summary>A drag of at least a sixth of the screen's width turns one page.</summary>
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                _pressPosition = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                float move = Input.mousePosition.x - _pressPosition.x;
                if (Mathf.Abs(move) >= Screen.width / 6f)
                {
                    GoToScreen(_currentPage + (move < 0 ? 1 : -1));
                }
            }
        }

        public Transform CurrentPageObject()
        {
            return ChildObjects[_currentPage].transform;
        }

        public void GoToScreen(int screenIndex)
        {
            if (screenIndex < 0 || screenIndex >= ChildObjects.Length)
            {
                return;
            }
            OnSelectionChangeStartEvent.Invoke();
            _currentPage = screenIndex;
            MoveContentTo(screenIndex);
            OnSelectionChangeEndEvent.Invoke(_currentPage);
        }

        /// <summary>Centres the page in the view and reports the move as the scroll rect would.</summary>
        private void MoveContentTo(int page)
        {
            var content = _scroll_rect.content;
            if (page >= ChildObjects.Length || !content)
            {
                return;
            }
            var position = content.localPosition;
            content.localPosition = new Vector3(-(ChildObjects[page].transform.localPosition.x + _childSize / 2f), position.y, position.z);
            _scroll_rect.horizontalNormalizedPosition = ChildObjects.Length > 1 ? page / (ChildObjects.Length - 1f) : 0f;
        }
    }
}
