using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// manager dialog notification
/// </summary>
public class DialogNoti : Popup {

    public Button ButtonClose;
    public Text TextTitle;
    public Text TextContent;
    public Button ButtonOk;

    /// <summary>
    /// Kept only for the OK button; the close button hides without calling it.
    /// </summary>
    ScreenManager.CallBack _callBack;

    /// <summary>
    /// Init dialog notification
    /// </summary>
    void Start () {
        ButtonClose.onClick.AddListener (Hide);

        ButtonOk.onClick.AddListener (() => {
            if (_callBack != null) {
                _callBack();
            }
            Hide();
        });
    }

    /// <summary>
    /// update dialog notification
    /// </summary>
    void Update () {

    }

    /// <summary>
    /// Show dialog with content is string parameter
    /// </summary>
    /// <param name="content">Content.</param>
    public void Show (string content) {
        TextContent.text = content;
        // Cleared so a callback from an earlier Show cannot fire for this message.
        _callBack = null;
        base.Show ();
    }

    /// <summary>
    /// Show dialog with title is string 2nd parameter and content is string parameter
    /// </summary>
    /// <param name="content">Content.</param>
    /// <param name="title">Title.</param>
    public void Show (string content, string title) {
        Show (content, title, Color.white);
    }

    /// <summary>
    /// Show dialog with title and content
    /// </summary>
    /// <param name="content">Content.</param>
    /// <param name="title">Title.</param>
    public void Show (string content, string title, ScreenManager.CallBack callBack) {
        // The callback must be set after the call, because that overload clears it.
        Show (content, title, Color.white);
        _callBack = callBack;
    }

    /// <summary>
    /// Show dialog with title, content and title color
    /// TitleColor: color text title
    /// </summary>
    public void Show (string content, string title, Color titleColor) {
        TextContent.text = content;
        TextTitle.text = title;
        TextTitle.color = titleColor;
        _callBack = null;
        base.Show ();
    }
}
