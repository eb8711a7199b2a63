/*
 * A tab bar that pairs each button with the page at the same index. SetFocus first gives every
 * button the normal sprite and text colour. It then either slides all buttons back and hides their
 * labels for -1, or marks the chosen button, hides the other pages, opens the chosen page and runs
 * the callback set by SetFocusCallBack. Pages with a GameState component are never deactivated
 * here and are opened through GameState.Open instead of SetActive.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Tab : MonoBehaviour
{
    public Button[] Buttons;
    public GameObject[] GameObjects;
    public Sprite SpriteNormal;
    public Sprite SpriteFocus;
    public bool IsChangeTextColor;
    public Color ColorTextNormal = Color.white;
    public Color ColorTextFocus = Color.white;
    public int Value;
    private ScreenManager.CallBack _callBack;
    public Vector2 OrigilLocalPosition;
    void Start()
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            int index = i;
            Buttons[i].onClick.AddListener(() =>
            {
                SetFocus(index);
            });
        }
        // The first button's start position is kept as the rest height that the -1 case slides
        // every button back to.
        OrigilLocalPosition = Buttons[0].transform.localPosition;
    }

    void Update()
    {

    }
    /// <summary>
    /// ButtonFocus and GameObjectFocus read the last focused index, which a -1 call leaves
    /// unchanged.
    /// </summary>
    public Button ButtonFocus
    {
        get
        {
            return Buttons[Value];
        }
    }

    public GameObject GameObjectFocus
    {
        get
        {
            return GameObjects[Value];
        }
    }
    public void SetFocusCallBack(ScreenManager.CallBack callBack)
    {
        _callBack = callBack;
    }

    public void SetFocus(int value)
    {
        foreach (var button in Buttons)
        {
            button.GetComponent<Image>().sprite = SpriteNormal;
            if (IsChangeTextColor)
            {
                button.GetComponentInChildren<Text>(true).color = ColorTextNormal;
            }
        }

        // A -1 call tweens every button to the first button's y over 0.3 s and hides their labels.
        // It returns before Value, the pages or the callback are touched.
        if (value == -1)
        {
            for (int i = 0; i < Buttons.Length; i++)
            {
                DOTween.Kill(Buttons[i].transform);
                Buttons[i].transform.DOLocalMoveY(OrigilLocalPosition.y, 0.3f);
                Buttons[i].GetComponentInChildren<Text>(true).gameObject.SetActive(false);
            }
            return;
        }

        Value = value;
        Buttons[value].GetComponent<Image>().sprite = SpriteFocus;
        if (IsChangeTextColor)
        {
            Buttons[value].GetComponentInChildren<Text>(true).color = ColorTextFocus;
        }
        for (int i = 0; i < GameObjects.Length; i++)
        {
            if (GameObjects[i])
            {
                // GameState pages are left out of the hide pass, so switching tabs never
                // deactivates them.
                if (GameObjects[i].GetComponent<GameState>())
                {
                    continue;
                }
                GameObjects[i].SetActive(false);
            }
        }
        // A button with no page, because the index is past GameObjects or the entry is null, only
        // changes focus, and the callback still runs.
        if (GameObjects.Length > value && GameObjects[value])
        {
            if (GameObjects[value].GetComponent<GameState>())
            {
                GameObjects[value].GetComponent<GameState>().Open();
            }
            else
            {
                GameObjects[value].SetActive(true);
            }
        }

        if (_callBack != null)
        {
            _callBack();
        }
    }
}
