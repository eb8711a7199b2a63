/*
 * Runs the home screen. It wires buttons to dialogs and to the upgrade tab, and fills the ship,
 * tiny ship, power core, avatar, name and status indicators from Preference.Instance.DataGame and
 * DataManager.Instance. Start registers every listener once, calls InitInfo and InitDrone, and
 * starts two endless tween loops. Open runs InitInfo and InitDrone again on each showing, so the
 * screen reflects changes made on other screens. InitInfo also has a side effect on player data:
 * through CheckVipWarning it sets card unlock flags for each VIP rank reached.
 */
using DG.Tweening;
using Newtonsoft.Json;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Home : GameState
{

    public Button ButtonPlay, ButtonSelectMain, ButtonSelectSub, ButtonSelectPowerCore;
    public SkeletonGraphic SkeletonGraphicTinyShip, SkeletonGraphicShip;
    public Image ImagePowercore, ImageAvatar;
    public Button ButtonDailyBonus;
    public Button ButtonRank, ButtonBox, ButtonVip;
    public Text TextName;
    public Image VipDot;
    /// <summary>
    /// Start indexes entries 0 to 5 in pairs, so this array needs at least six elements.
    /// </summary>
    public SkeletonGraphic[] SkeletonGraphics;
    public GameObject PremiumGroup;
    public Text TextRemainPremium;
    public Image ImageRotateIcon, BoxDot, BoxEff;
    public Button ButtonDrone;
    public Button ButtonStarterPackage;
    /// <summary>
    /// Holds the ship's construct-then-idle sequence from InitInfo. It is killed before being
    /// replaced, so repeated opens never run two sequences against the same skeleton.
    /// </summary>
    Tween _tween;
    public override void Start()
    {
        base.Start();
        ButtonPlay.onClick.AddListener(ShowMap);
        ButtonRank.onClick.AddListener(() => DialogManager.DialogRank.Show());
        ButtonBox.onClick.AddListener(() =>
        {
            DialogManager.DialogBox.Show();
            GameController.AnalyticsController.LogEvent("click_button_box");
        });
        // The three select buttons all switch to tab 1 and differ only in the upgrade sub-tab: 0
        // for main, 1 for sub, 2 for power core.
        ButtonSelectMain.onClick.AddListener(() =>
        {
            MainController.TabOption.SetFocus(1);
            MainController.UpgradePanel.UpgradeTab.SetFocus(0);
        });
        ButtonSelectSub.onClick.AddListener(() =>
        {
            MainController.TabOption.SetFocus(1);
            MainController.UpgradePanel.UpgradeTab.SetFocus(1);
        });
        ButtonSelectPowerCore.onClick.AddListener(() =>
        {
            MainController.TabOption.SetFocus(1);
            MainController.UpgradePanel.UpgradeTab.SetFocus(2);
        });
        ButtonDailyBonus.onClick.AddListener(() =>
        {
            // The button hides itself at once. InitInfo shows it again on the next open only if
            // IsDailyBonus is still set.
            ButtonDailyBonus.gameObject.SetActive(false);
            DialogManager.DialogDailyBonus.Show();
        });
        ButtonVip.onClick.AddListener(() => DialogManager.DialogVip.Show());
        InitInfo();
        // One loop waits 2s, plays skeletons 0 and 3, waits 0.7s, plays 1 and 4, waits 0.7s, then
        // plays 2 and 5. SetLoops(-1) repeats the whole sequence, including the opening wait, so
        // each cycle lasts 3.4s.
        DOTween.Sequence().AppendInterval(2f).AppendCallback(() =>
        {
            SkeletonGraphics[0].AnimationState.SetAnimation(0, "animation", false);
            SkeletonGraphics[3].AnimationState.SetAnimation(0, "animation", false);
        }).AppendInterval(0.7f).AppendCallback(() =>
        {
            SkeletonGraphics[1].AnimationState.SetAnimation(0, "animation", false);
            SkeletonGraphics[4].AnimationState.SetAnimation(0, "animation", false);
        }).AppendInterval(0.7f).AppendCallback(() =>
        {
            SkeletonGraphics[2].AnimationState.SetAnimation(0, "animation", false);
            SkeletonGraphics[5].AnimationState.SetAnimation(0, "animation", false);
        }).SetLoops(-1);
        ButtonStarterPackage.onClick.AddListener(() => DialogManager.DialogStarterPackage.Show());
        // Each loop waits 0.5s and then starts a wiggle that runs outside the sequence: rotate to
        // -10 in 0.1s, to +10 in 0.2s, back to 0 in 0.1s. A width pulse to 1.05 and back takes
        // 0.5s, and the trailing 0.5s interval makes each cycle 1s.
        DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
        {
            BoxEff.transform.DORotate(new Vector3(0, 0, -10), 0.1f, RotateMode.Fast).OnComplete(() =>
            BoxEff.transform.DORotate(new Vector3(0, 0, 10), 0.2f, RotateMode.Fast).OnComplete(() =>
            BoxEff.transform.DORotate(new Vector3(0, 0, 0), 0.1f, RotateMode.Fast)
            ));
            BoxEff.transform.DOScaleX(1.05f, 0.25f).SetLoops(2, LoopType.Yoyo);
        }).AppendInterval(0.5f).SetLoops(-1);
        ButtonDrone.onClick.AddListener(() =>
        {
            // The drone opens once level 25 (stage index 24) is passed. InitDrone uses the same
            // threshold to tint the button, so change both together.
            if (DataManager.Instance.LastCompleteStage() >= 24)
            {
                DialogManager.DialogDrone.Show();
            }
            else
            {
                DialogManager.Toast.Show(TextData.REQUIRE_DRONE);
            }
        });
        InitDrone();
    }
    void ShowMap()
    {
        // SelectStage.Open hides the swipe menu, which is why Open here and the back button there
        // turn it on again.
        MainController.SelectStage.Open();
    }
    public override void Open()
    {
        base.Open();
        InitInfo();
        InitDrone();
        MainController.SwipeMenu.gameObject.SetActive(true);

    }

    /// <summary>
    /// GetComponentsInChildren also returns the button's own Image, so the whole button, including
    /// the root graphic, gets or loses the material together.
    /// </summary>
    void InitDrone()
    {
        var images = ButtonDrone.GetComponentsInChildren<Image>();
        foreach (var image in images)
        {
            image.material = DataManager.Instance.LastCompleteStage() >= 24 ? null : PrefabController.ScaleScaleMaterial;
        }
    }

    public void InitInfo()
    {
        // CurrentShip must be a valid index into ShipsConstructAsset, ShipParts, SpriteAvatar and
        // SHIP_NAME, since all four are indexed by it below.
        SetSkeletonDataAsset(SkeletonGraphicShip, PrefabController.ShipsConstructAsset[DataManager.Instance.CurrentShip]);
        SetSkeletionSkin(SkeletonGraphicShip, Preference.Instance.DataGame.PlayerProfile.ShipParts[DataManager.Instance.CurrentShip].NameSkin);
        if (_tween != null)
        {
            _tween.Kill();
        }
        // The zero interval makes "construct" play on the next tween update, and after 2.1s the
        // looping "idle" animation takes over.
        _tween = DOTween.Sequence().AppendInterval(0f).AppendCallback(() => SetAnim(SkeletonGraphicShip, "construct", false)).AppendInterval(2.1f).AppendCallback(() => SetAnim(SkeletonGraphicShip, "idle", true));
        SetSkeletionSkin(SkeletonGraphicTinyShip, Preference.Instance.DataGame.PlayerProfile.TinyParts[DataManager.Instance.CurrentTinyShip].NameSkin);
        ImagePowercore.sprite = PrefabController.GetPowerCoreSprite(Preference.Instance.DataGame.PlayerProfile.PowerCoreParts[DataManager.Instance.CurrentPowerCore].Rank, Preference.Instance.DataGame.PlayerProfile.PowerCoreParts[DataManager.Instance.CurrentPowerCore].Id);
        ImageAvatar.sprite = PrefabController.SpriteAvatar[DataManager.Instance.CurrentShip];
        TextName.text = TextData.SHIP_NAME[DataManager.Instance.CurrentShip];
        ButtonDailyBonus.gameObject.SetActive(Preference.Instance.DataGame.IsDailyBonus);
        CheckVipWarning();
        InitPremium();
        // The rotate hint shows only in the window after the first part change and before the
        // first upgrade.
        ImageRotateIcon.gameObject.SetActive(Preference.Instance.DataGame.TutorialInfo.FirstChangePart && !Preference.Instance.DataGame.TutorialInfo.FirstUpgrade);
        CheckBoxWarning();
    }

    public void CheckBoxWarning()
    {
        // The dot shows for 20 or more keys or any unopened box. For example, 19 keys with no
        // boxes hides it. 20 is also the number of keys that SelectStage's later level rewards
        // grant.
        BoxDot.gameObject.SetActive(Preference.Instance.DataGame.PlayerProfile.NumKey >= 20 || Preference.Instance.DataGame.PlayerProfile.NumNormalBox > 0 || Preference.Instance.DataGame.PlayerProfile.NumSuperBox > 0);
    }

    public void InitPremium()
    {
        PremiumGroup.gameObject.SetActive(Preference.Instance.DataGame.IsPremium);
        TextRemainPremium.text = string.Format(TextData.DAY_REMAIN, DataManager.Instance.PremiumDayRemain);
        // The starter pack needs all three conditions: not yet bought, last completed stage at
        // least 3, and not premium.
        ButtonStarterPackage.gameObject.SetActive(!Preference.Instance.DataGame.StarterPackPurchased && DataManager.Instance.LastCompleteStage() >= 3 && !Preference.Instance.DataGame.IsPremium);

    }

    public void CheckVipWarning()
    {
        // SpritesVip is indexed directly by VipRank, so it needs an entry for rank 0 as well.
        ButtonVip.GetComponent<Image>().sprite = PrefabController.SpritesVip[Preference.Instance.DataGame.PlayerProfile.VipRank];
        if (Preference.Instance.DataGame.PlayerProfile.VipRank != 0)
        {
            bool dotWarning = false;
            // The loop covers ranks 1 to VipRank inclusive. With VipRank 3 it checks indexes 1, 2
            // and 3, so VipRewardReceiver and VipRewardCard need more than VipRank entries.
            for (int i = 1; i < Preference.Instance.DataGame.PlayerProfile.VipRank + 1; i++)
            {
                dotWarning = dotWarning || Preference.Instance.DataGame.PlayerProfile.VipRewardReceiver[i] == false;
                // This runs on every refresh and rewrites the same true value, so repeated calls
                // leave the data unchanged after the first.
                Preference.Instance.DataGame.PlayerProfile.CardsInfo[DataManager.Instance.VipRewardCard[i]].IsUnlock[2] = true;
            }
            VipDot.gameObject.SetActive(dotWarning);
        }
        else
        {
            VipDot.gameObject.SetActive(false);
        }
    }
}
