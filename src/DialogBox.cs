/*
 * Box-shop popup. Start wires the back button, the three open-box buttons and the drop-rate
 * button. Each Show refreshes the key and box counters from the saved player profile through
 * InitInfo. The open buttons pass indexes 0, 1 and 2 to the open-box dialog, and the mega button
 * is visible only once the player holds at least 20 keys. The file also defines the categories a
 * box can yield and BoxItemInfo, which carries one such result.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogBox : Popup
{
    public ScrollRect ScrollRect;
    public Button ButtonBack;
    public Button ButtonOpenBoxNormal;
    public Button ButtonOpenBoxRare;
    public Button ButtonOpenMega;
    public Button ButtonDropRate;
    public GameObject GoKey;
    public Text TextKey;
    public Text TextNumNormalBox;
    public Text TextNumSuperBox;
    // Start is called before the first frame update
    void Start()
    {
        // Pans the scroll view to its right end over 15 seconds and back again, endlessly (-1
        // loops, yoyo).
        ScrollRect.DOHorizontalNormalizedPos(1, 15).SetLoops(-1, LoopType.Yoyo);
        ButtonBack.onClick.AddListener(() => {
            Hide();
            // After hiding, the home screen rechecks its box warning so it reflects any boxes
            // opened here.
            GameController.ScreenManager.MainController.Home.CheckBoxWarning();
        });
        ButtonOpenBoxNormal.onClick.AddListener(() => {
           GameController.DialogManager.DialogOpenBox.Show(0);
        });
        ButtonOpenBoxRare.onClick.AddListener(() => {
            GameController.DialogManager.DialogOpenBox.Show(1);
        });
        ButtonOpenMega.onClick.AddListener(() => {
            GameController.DialogManager.DialogOpenBox.Show(2);
        });
        ButtonDropRate.onClick.AddListener(() => {
           GameController.DialogManager.DialogDropRate.Show();
        });
    }


    /// <summary>
    /// SIZE comes after the last real category, so its value (12) equals the number of categories.
    /// </summary>
    public enum BoxItemType
    {
        BOOSMAGNET = 0,
        POWER_UP = 1,
        COIN = 2,
        HP = 3,
        SHIELD = 4,
        CLEAR_ENEMYTER = 5,
        BONUS_COIN = 6,
        BONUS_GEM = 7,
        KEY = 8,
        SHIP_PIECES = 9,
        TINYSHIP_PIECES = 10,
        POWERCORE_PIECES  = 11,
        SIZE

    };

    // Update is called once per frame
    void Update()
    {

    }

    public override void Show()
    {
        base.Show();
        InitInfo();
    }

    public void InitInfo()
    {
        // The 20 in the label matches the threshold below: 7 keys shows "7/20" and keeps the key
        // progress visible instead of the mega button.
        TextKey.text = Preference.Instance.DataGame.PlayerProfile.NumKey + "/20";
        TextNumNormalBox.text = "x" + Preference.Instance.DataGame.PlayerProfile.NumNormalBox;
        TextNumSuperBox.text = "x" + Preference.Instance.DataGame.PlayerProfile.NumSuperBox;
        if (Preference.Instance.DataGame.PlayerProfile.NumKey >= 20) {
            GoKey.gameObject.SetActive(false);
            ButtonOpenMega.gameObject.SetActive(true);
        }
        else
        {
            GoKey.gameObject.SetActive(true);
            ButtonOpenMega.gameObject.SetActive(false);
        }
        // Box-count labels are hidden at zero rather than showing "x0".
        TextNumNormalBox.gameObject.SetActive(Preference.Instance.DataGame.PlayerProfile.NumNormalBox > 0);
        TextNumSuperBox.gameObject.SetActive(Preference.Instance.DataGame.PlayerProfile.NumSuperBox > 0);
    }
}

/// <summary>
/// Plain data holder for one box result: its category, amount, Id and IsHigh flag.
/// </summary>
public class BoxItemInfo
{
    public DialogBox.BoxItemType BoxItemType;
    public int Amount;
    public int Id;
    public bool IsHigh;
    public BoxItemInfo() { }
}
