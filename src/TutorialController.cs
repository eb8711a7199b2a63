/*
 * Shows a tutorial overlay that points an arrow at one button and lifts that button above the
 * overlay until it is clicked. ShowTutorial moves the button under this dialog. OnShowComplete
 * shows the text and hooks the click. Hide returns the button to its old parent and removes the
 * hook.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : SlideDialog
{
    public TextTalk TextTalk;
    private string _text;
    private Transform _parentButon;
    private Button _currentButton;

    public GameObject GoArrow;
    public Image ImageArrow;
    public GameObject GirlTalk;
    public override void Start()
    {
        base.Start();
        _timeOpen = 0.3f;
        // The arrow bobs 20 units up and back every half second, looping forever.
        ImageArrow.transform.DOLocalMoveY(20, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    public void ShowTutorial(Button focusButton, string text,bool isGirlTalk=true)
    {
        _currentButton = focusButton;
        _parentButon = focusButton.transform.parent;
        Show();
        TextTalk.SetText(string.Empty);
        _text = text;
        GoArrow.transform.position = focusButton.transform.position;
        // Places the arrow 75 units above the button in local space.
        GoArrow.transform.localPosition +=new Vector3(0,75,0);
        GirlTalk.gameObject.SetActive(isGirlTalk);
        GoArrow.gameObject.SetActive(true);
        // Reparenting draws the button on top of the tutorial overlay; Hide restores the parent
        // saved above.
        _currentButton.transform.SetParent(transform);
    }

    public override void Hide()
    {
        base.Hide();
        GoArrow.gameObject.SetActive(false);
        if (_currentButton != null)
        {
			_currentButton.transform.SetParent(_parentButon);
			_currentButton.onClick.RemoveListener(HideOnClick);
		}
        
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
        TextTalk.SetText(_text);
        // The listener is added only after the show animation ends, so clicks made earlier do not
        // hide the tutorial.
        _currentButton.onClick.AddListener(HideOnClick);
    }

    /// <summary>
    /// The focused button's click hides this tutorial; Hide takes the listener off again.
    /// </summary>
    private void HideOnClick()
    {
        if (gameObject.activeInHierarchy)
        {
            Hide();
        }
    }
}
