using UnityEngine;

/// <summary>
/// The swipe surface over the main menu's five tab pages. A horizontal swipe moves one page left
/// or right; the focus callback then lets the tab bar open that page's panel. Panels that cover
/// the menu switch this object off, which stops the swipes.
/// </summary>
public class SwipeMenu : MonoBehaviour
{
    private const int TabCount = 5;
    /// <summary>
    /// Shortest horizontal move, in screen pixels, that counts as a swipe.
    /// </summary>
    private const float MinSwipe = 100f;

    /// <summary>
    /// The current page, the same index as the tab bar's.
    /// </summary>
    public int MinTabIndex;

    private ScreenManager.CallBack _focusCallBack;
    private Vector3 _pressPosition;
    private bool _isPressed;

    public void SetFocusCallBack(ScreenManager.CallBack callBack)
    {
        _focusCallBack = callBack;
    }

    /// <summary>
    /// Moves to the page; the callback fires only when the page changes.
    /// </summary>
    public void SetMixTabIndex(int index)
    {
        if (index == MinTabIndex)
        {
            return;
        }
        MinTabIndex = index;
        if (_focusCallBack != null)
        {
            _focusCallBack();
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A press under an open dialog belongs to the dialog.
            _isPressed = GameController.DialogManager.GetNumberActiveDialog() == 0;
            _pressPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0) && _isPressed)
        {
            _isPressed = false;
            Vector3 move = Input.mousePosition - _pressPosition;
            if (Mathf.Abs(move.x) >= MinSwipe && Mathf.Abs(move.x) > Mathf.Abs(move.y))
            {
                // A swipe to the left brings the next page in from the right.
                SetMixTabIndex(Mathf.Clamp(MinTabIndex + (move.x < 0 ? 1 : -1), 0, TabCount - 1));
            }
        }
    }
}
