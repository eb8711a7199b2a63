/*
 * Runs the detail panel for one ship, sub ship or power-core part. It shows the name, level pips,
 * stars, rank, piece progress and skill icons, and handles upgrade, unlock, switching, making the
 * part the default, and evolution. SetInfo is the entry point: it fills every widget from a Part
 * and caches the default and current ids. SetLevel recomputes the coin and gem prices whenever the
 * level changes, and Upgrade charges those cached prices through GameController.Purchase. The
 * Start handlers read ItemInfo when clicked, so they act on the part last given to SetInfo. Change
 * writes that part into DataManager as current and refreshes the home screen.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UpgradeItem : BaseController
{
    #region PUBLIC MEMBERS

    public SelectPart SelectPart;
    public SkeletonGraphic SkeletonGraphicIcon;
    public Image ImagePowerCore1;
    public Text TextName;
    public Text TextDescription;
    public Image[] ImageStars;
    public Image[] ImageLevel;
    public Button ButtonUpgradeCoin;
    public Button ButtonUpgradeGem;
    public Text TextCurrentLevel;
    public Text TextMaxRank;
    public ProgressBar ProgressBarPiece;
    public Button ButtonUpgradeStar;
    public Image ImageUp;
    public Part ItemInfo;
    public Text TextPower;
    public Image ImageDefault;
    public Button ButtonDefault;
    public Button ButtonSwicth;
    public Button ButtonSwicthFree;
    public Text TextSwicth;
    public Text TextUpgrade;
    public Text TextSelected;
    public Image ImageAvatar;
    public EventTrigger[] Skills;


    [HideInInspector]
    public SkillDetail SkillDetail;

    public Text TextPriceSwitch;

    public Material NormalMaterial;
    public Material GrayScaleMaterial;
    public Material GrayScaleMaterialSprite;
    public Text TextDiscount;
    #endregion

    #region PRIVATE MEMBERS

    private int _priceUpgradeCoin;
    private int _priceUpgradeGem;
    private int _idDefault;
    private int _idCurrent;

    private Tween _tween;

    #endregion

    #region PRIVATE PROPERTIES

    /// <summary>
    /// For id 2, switching costs 1000 + 2·1000 = 3000, and making it default costs 10 + 2³·10 = 90.
    /// </summary>
    private int PriceSwitch => 1000 + ItemInfo.Id * 1000;
    private int PriceDefault => 10 + ItemInfo.Id * ItemInfo.Id * ItemInfo.Id * 10;

    #endregion

    #region PRIVATE METHODS

    void Start()
    {
        ButtonUpgradeCoin.onClick.AddListener(delegate
        {
            Upgrade(true);
        });
        ButtonUpgradeGem.onClick.AddListener(delegate
        {
            Upgrade(false);
        });
        ButtonSwicth.onClick.AddListener(delegate
        {
            // The first Purchase argument picks gold, as in Upgrade(byGold). Change runs only when
            // Purchase returns true.
            if (GameController.Purchase(true, PriceSwitch))
            {
                Change();
            }
        });
        ButtonSwicthFree.onClick.AddListener(Change);
        ButtonDefault.onClick.AddListener(delegate
        {
            // The dialog gets the profile part at the focus index from the array of the focused
            // item's type. currentPart stays null for any other type.
            Part currentPart = null;
            switch (SelectPart.PartItems[SelectPart.FocusId].PartType)
            {
                case PartType.MAIN:
                    currentPart = Preference.Instance.DataGame.PlayerProfile.ShipParts[SelectPart.FocusId];
                    break;
                case PartType.SUB:
                    currentPart = Preference.Instance.DataGame.PlayerProfile.TinyParts[SelectPart.FocusId];
                    break;
                case PartType.COREPOWER:
                    currentPart = Preference.Instance.DataGame.PlayerProfile.PowerCoreParts[SelectPart.FocusId];
                    break;
            }
            GameController.DialogManager.DialogReplacePlane.Show(currentPart, delegate
            {
                // Premium players skip the charge entirely. Otherwise a failed purchase returns
                // before any default is written.
                if (!Preference.Instance.DataGame.IsPremium
                    && !GameController.Purchase(false, PriceDefault))
                {
                    return;
                }
                switch (SelectPart.PartItems[SelectPart.FocusId].PartType)
                {
                    case PartType.MAIN:
                        Preference.Instance.DataGame.PlayerProfile.DefaultShip = SelectPart.PartItems[SelectPart.FocusId].PartId;
                        break;
                    case PartType.SUB:
                        Preference.Instance.DataGame.PlayerProfile.DefaultTinyShip = SelectPart.PartItems[SelectPart.FocusId].PartId;
                        break;
                    case PartType.COREPOWER:
                        Preference.Instance.DataGame.PlayerProfile.DefaultPowerCore = SelectPart.PartItems[SelectPart.FocusId].PartId;
                        break;
                }
                // Every item is refreshed with the unlock flags of its own part type.
                Part[] parts = ItemInfo.Type == (int)PartType.MAIN ? Preference.Instance.DataGame.PlayerProfile.ShipParts : ItemInfo.Type == (int)PartType.SUB ? Preference.Instance.DataGame.PlayerProfile.TinyParts : Preference.Instance.DataGame.PlayerProfile.PowerCoreParts;
                for (var i = 0; i < SelectPart.PartItems.Length; i++)
                {
                    // Each list item gets the new default id. parts must have at least as many
                    // entries as PartItems.
                    SelectPart.PartItems[i].SetInfo(parts[i].IsUnlock, SelectPart.PartItems[SelectPart.FocusId].PartId, -1, true);
                }
                // ItemInfo.Id is passed as both default and current, matching the Change call that
                // follows.
                SetInfo(ItemInfo, ItemInfo.Id, ItemInfo.Id);
                Change();
            }, PriceDefault);
        });
        ButtonUpgradeStar.onClick.AddListener(delegate
        {
            // Evolution opens only for unlocked parts; locked parts show a toast instead.
            if (ItemInfo.IsUnlock)
            {
                GameController.AnalyticsController.LogEvent("click_evotution");
                GameController.DialogManager.DialogEvolution.Show(ItemInfo, this);
            }
            else
            {
                GameController.DialogManager.Toast.Show(TextData.UNLOCK_REQUIRE);
            }
        });
    }

    public void Change()
    {
        GameController.AudioController.PlayOneShot("Audios/Effect/changeship");
        if (ItemInfo.Type == (int)PartType.MAIN)
        {
            DataManager.Instance.CurrentShip = ItemInfo.Id;
        }
        if (ItemInfo.Type == (int)PartType.SUB)
        {
            DataManager.Instance.CurrentTinyShip = ItemInfo.Id;
        }
        if (ItemInfo.Type == (int)PartType.COREPOWER)
        {
            DataManager.Instance.CurrentPowerCore = ItemInfo.Id;
        }
        // The first-change tutorial flag clears once the current ship is anything but 0.
        if (DataManager.Instance.CurrentShip != 0)
        {
            Preference.Instance.DataGame.TutorialInfo.FirstChangePart = false;
        }
        GameController.ScreenManager.MainController.Home.InitInfo();
        GameController.ScreenManager.MainController.TabOption.SetFocus(2);
    }

    void Update()
    {
    }

    IEnumerator GoGome()
    {
        // Waits 0.4 s of scaled time, then focuses the same tab that Change uses.
        yield return new WaitForSeconds(0.4f);
        GameController.ScreenManager.MainController.TabOption.SetFocus(2);
    }

    public void Upgrade(bool byGold)
    {

        // The price comes from the values cached by the last SetLevel. A failed purchase changes
        // nothing.
        if (GameController.Purchase(byGold, byGold? _priceUpgradeCoin: _priceUpgradeGem))
        {
            if (ItemInfo.IsUnlock)
            {
                GameController.AudioController.PlayOneShot("Audios/Effect/upgrade");
                // The level is capped at MaxLevel. SetLevel also reprices for the new level, and
                // stars follow level / 10, so level 25 gives 2.
                SetLevel(Mathf.Min(ItemInfo.Level + 1, ItemInfo.MaxLevel));
                SetStar(ItemInfo.Level / 10);
                TextCurrentLevel.transform.DOKill();
                TextCurrentLevel.transform.localScale = Vector3.one;
                TextCurrentLevel.transform.DOScale(1.2f, 0.2f).SetLoops(2, LoopType.Yoyo);
                if (ItemInfo.Type == (int)PartType.MAIN)
                {
                    if (DataManager.Instance.GetQuestInfo(QuestType.UPGRADE_SHIP) != null)
                    {
                        DataManager.Instance.GetQuestInfo(QuestType.UPGRADE_SHIP).AddValue(1);
                    }
                    if (DataManager.Instance.GetAchieveInfo(AchieveType.UPGRADE_MAIN) != null)
                    {
                        DataManager.Instance.GetAchieveInfo(AchieveType.UPGRADE_MAIN).AddValue(1);
                    }
                    GameController.PrefabController.StartPowupEffect(SkeletonGraphicIcon.rectTransform);
                    // The delayed tab jump happens only on the first main-ship upgrade, because
                    // the flag is cleared right after.
                    if (Preference.Instance.DataGame.TutorialInfo.FirstUpgrade)
                    {
                        StartCoroutine(GoGome());
                    }
                    Preference.Instance.DataGame.TutorialInfo.FirstUpgrade = false;
                    GameController.AnalyticsController.LogEvent("upgrade_ship", "id", ItemInfo.Id);
                }
                if (ItemInfo.Type == (int)PartType.SUB)
                {
                    if (DataManager.Instance.GetQuestInfo(QuestType.UPGRADE_TINY) != null)
                    {
                        DataManager.Instance.GetQuestInfo(QuestType.UPGRADE_TINY).AddValue(1);
                    }
                    if (DataManager.Instance.GetAchieveInfo(AchieveType.UPGRADE_TINY) != null)
                    {
                        DataManager.Instance.GetAchieveInfo(AchieveType.UPGRADE_TINY).AddValue(1);
                    }
                    GameController.PrefabController.StartPowupEffect(SkeletonGraphicIcon.rectTransform);
                    GameController.AnalyticsController.LogEvent("upgrade_sub", "id", ItemInfo.Id);
                }
                if (ItemInfo.Type == (int)PartType.COREPOWER)
                {
                    if (DataManager.Instance.GetQuestInfo(QuestType.UPGRADE_POWER_CORE) != null)
                    {
                        DataManager.Instance.GetQuestInfo(QuestType.UPGRADE_POWER_CORE).AddValue(1);
                    }
                    if (DataManager.Instance.GetAchieveInfo(AchieveType.UPGRADE_POWER_CORE) != null)
                    {
                        DataManager.Instance.GetAchieveInfo(AchieveType.UPGRADE_POWER_CORE).AddValue(1);
                    }
                    GameController.PrefabController.StartPowupEffect(ImagePowerCore1.rectTransform);
                    GameController.AnalyticsController.LogEvent("upgrade_power_core", "id", ItemInfo.Id);
                }
                GameController.ScreenManager.MainController.CheckAchievementAndQuest();
            }
            else
            {
                // For a locked part, the same purchase buys the unlock at the ×100 price set in
                // SetLevel. The level stays as it was, and RefeshInfo redraws with the cached ids.
                GameController.AudioController.PlayOneShot("Audios/Effect/unlock");
                ItemInfo.IsUnlock = true;
                RefeshInfo();
                GameController.AnalyticsController.LogEvent("unlock_part_type_" + ItemInfo.Type, "id", ItemInfo.Id);
                GameController.DialogManager.DialogNewDevice.Show(ItemInfo, GetIconTransform());
            }
        }
    }

    public GameObject GetIconTransform()
    {
        if (ItemInfo.Type == (int)PartType.COREPOWER)
        {
            return ImagePowerCore1.gameObject;
        }
        return SkeletonGraphicIcon.gameObject;
    }

    public void RefeshInfo()
    {
        // Redraws with the ids cached by the last SetInfo or SetDefault, then refreshes the
        // upgrade panel.
        SetInfo(ItemInfo, _idDefault, _idCurrent);
        GameController.ScreenManager.MainController.UpgradePanel.RefeshInfo(false);
    }

    public void SetInfo(Part info, int idDefault, int idCurrent)
    {
        ItemInfo = info;
        _idCurrent = idCurrent;
        _idDefault = idDefault;
        SetLevel(info.Level);
        SetStar(info.Level / 10);
        SetDefault(idDefault, idCurrent);

        // Rank runs from 0 to 2. Stars 3 and 4 need rank 1 and star 5 needs rank 2. Rank 2 swaps
        // the piece bar for the max-rank label.
        TextMaxRank.gameObject.SetActive(info.Rank == 2);
        ImageStars[3].gameObject.SetActive(info.Rank >= 1);
        ImageStars[4].gameObject.SetActive(info.Rank >= 1);
        ImageStars[5].gameObject.SetActive(info.Rank >= 2);
        ProgressBarPiece.gameObject.SetActive(info.Rank < 2);

        ProgressBarPiece.SetProgress(info.Piece, 40);
        ImageUp.transform.DOKill();
        ImageUp.transform.localScale = Vector3.one;
        // At 40 or more pieces the up arrow pulses with infinite loops, until the next SetInfo
        // kills the tween.
        if (info.Piece >= 40)
        {
            ImageUp.transform.DOScale(1.2f, 0.3f).SetLoops(-1, LoopType.Yoyo);
        }

        TextDiscount.gameObject.SetActive(Preference.Instance.DataGame.IsPremium);

        TextUpgrade.text = info.IsUnlock ? TextData.UPGRADE_PART : TextData.UNLOCK_PART;
        // MAX_LEVEL overrides the upgrade or unlock label.
        if (info.Level == info.MaxLevel)
        {
            TextUpgrade.text = TextData.MAX_LEVEL;
        }
        if (info.Type == (int)PartType.MAIN)
        {
            SetSkeletonDataAsset(SkeletonGraphicIcon, PrefabController.ShipsConstructAsset[info.Id]);
            SetSkeletionSkin(SkeletonGraphicIcon, Preference.Instance.DataGame.PlayerProfile.ShipParts[info.Id].NameSkin);
            // The previous sequence is killed so a quick reselect doesn't fire stale callbacks.
            // Construct plays at once, and idle starts looping after 2.1 s.
            _tween?.Kill();
            _tween = DOTween.Sequence().AppendInterval(0).AppendCallback(delegate
            {
                SetAnim(SkeletonGraphicIcon, "construct");
            }).AppendInterval(2.1f).AppendCallback(delegate
            {
                SetAnim(SkeletonGraphicIcon, "idle", true);
            });
            TextName.text = TextData.SHIP_NAME[info.Id];
            TextDescription.text = TextData.SHIP_DES[info.Id];
            ImageAvatar.sprite = PrefabController.SpriteCharacters[info.Id];
            ImageAvatar.material = info.IsUnlock ? null : GrayScaleMaterialSprite;
            // A locked ship's avatar is drawn grayscale at 75% alpha.
            ImageAvatar.color = info.IsUnlock ? Color.white : new Color(1f, 1f, 1f, 0.75f);
        }
        else if (info.Type == (int)PartType.SUB)
        {
            TextName.text = TextData.TINY_NAME[info.Id];
            TextDescription.text = TextData.TINE_DES[info.Id];

            // Only the skin changes here. The skeleton data asset stays whatever the icon already
            // had.
            SetSkeletionSkin(SkeletonGraphicIcon, info.NameSkin);

        }
        else
        {
            TextName.text = TextData.POWERCORE_NAME[info.Id];
            TextDescription.text = TextData.POWERCORE_DES[info.Id];
            ImagePowerCore1.sprite = PrefabController.GetPowerCoreSprite(info.Rank, info.Id);
            ImagePowerCore1.color = info.IsUnlock ? Color.white : new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }
        // The Unity null check also treats a destroyed component as missing.
        if (SkeletonGraphicIcon)
        {
            SkeletonGraphicIcon.material = info.IsUnlock ? NormalMaterial : GrayScaleMaterialSprite;
        }
        TextPriceSwitch.text = PriceSwitch + string.Empty;
    }

    public void SetAnim(SkeletonGraphic Skeleton, string animName, bool isLoop = false)
    {
        if (!Skeleton) return;

        // If SetAnimation throws, for example for a name missing from the current skeleton data,
        // the tracks are cleared. The icon then shows no animation, and the exception stays inside
        // this method.
        try
        {
            Skeleton.AnimationState.SetAnimation(0, animName, isLoop);
        }
        catch (System.Exception)
        {
            Skeleton.AnimationState.ClearTracks();
        }
    }
    /// <summary>
    /// On press, the skill handlers show SkillDetail for slot 0, 1 or 2, anchored to this
    /// transform; on release, it is hidden.
    /// </summary>
    public void OnSkillUp()
    {
        SkillDetail.Hide();
    }
    public void OnSkillDown()
    {
        SkillDetail.Show(ItemInfo, transform, 0);
    }
    public void OnSkillDown2()
    {
        SkillDetail.Show(ItemInfo, transform, 1);
    }
    public void OnSkillDown3()
    {
        SkillDetail.Show(ItemInfo, transform, 2);
    }

    public void SetDefault(int idDefault, int idCurrent)
    {
        // Switching is free at VIP rank 6 or above, for premium players, or when this part is the
        // default.
        bool isFree = Preference.Instance.DataGame.PlayerProfile.VipRank >= 6
                        || Preference.Instance.DataGame.IsPremium
                        || idDefault == ItemInfo.Id;
        ButtonDefault.gameObject.SetActive(idDefault != ItemInfo.Id && ItemInfo.IsUnlock);
        ImageDefault.gameObject.SetActive(idDefault == ItemInfo.Id);
        TextSwicth.gameObject.SetActive(idCurrent != ItemInfo.Id && ItemInfo.IsUnlock);
        // activeInHierarchy is also false when a parent is inactive, so both switch buttons stay
        // hidden if the panel isn't active.
        ButtonSwicth.gameObject.SetActive(TextSwicth.gameObject.activeInHierarchy && !isFree);
        ButtonSwicthFree.gameObject.SetActive(TextSwicth.gameObject.activeInHierarchy && isFree);
        TextSelected.gameObject.SetActive(idCurrent == ItemInfo.Id);
        // Caches the default id only; _idCurrent is set by SetInfo alone.
        _idDefault = idDefault;
    }

    public void SetStar(int star)
    {
        // ImageStars needs at least six entries. Level 60 gives 6 lit stars.
        if (star > 6)
        {
            star = 6;
        }
        for (var i = 0; i < star; i++)
        {
            ImageStars[i].color = Color.white;
        }

        for (var i = star; i < ImageStars.Length; i++)
        {
            ImageStars[i].color = new Color(0, 0, 0, 0.6f);
        }
    }

    public void SetLevel(int level)
    {
        ItemInfo.Level = level;

        if (ItemInfo.Level == ItemInfo.MaxLevel)
        {
            TextUpgrade.text = TextData.MAX_LEVEL;
        }
        // Maps the level into its block of ten: 1–10 stay the same, 11 becomes 1, 20 becomes 10
        // and 25 becomes 5. Level 0 gives (-1)/10 = 0 by truncation, so no pips light. ImageLevel
        // needs at least 10 entries.
        level -= (level - 1) / 10 * 10;
        for (var i = 0; i < level; i++)
        {
            ImageLevel[i].color = new Color(72f / 255f, 158f / 255f, 234f / 255f);
        }

        for (var i = level; i < ImageLevel.Length; i++)
        {
            ImageLevel[i].color = Color.gray;
        }

        TextCurrentLevel.text = ItemInfo.Level + "/" + ItemInfo.MaxLevel;

        // Both upgrade buttons disappear at max level.
        ButtonUpgradeGem.gameObject.SetActive(ItemInfo.Level < ItemInfo.MaxLevel);
        ButtonUpgradeCoin.gameObject.SetActive(ItemInfo.Level < ItemInfo.MaxLevel);

        if (ItemInfo.Type == (int)PartType.MAIN)
        {
            _priceUpgradeCoin = DataManager.Instance.GetUpgradePriceShip(ItemInfo.Id, ItemInfo.Level);
            _priceUpgradeGem = DataManager.Instance.ConvertGoldToGem(_priceUpgradeCoin);
            TextPower.text = DataManager.Instance.GetAttackMainShipPoint(ItemInfo.Id) + string.Empty;
        }

        if (ItemInfo.Type == (int)PartType.SUB)
        {
            _priceUpgradeCoin = DataManager.Instance.GetUpgradePriceTinyShip(ItemInfo.Id, ItemInfo.Level);
            _priceUpgradeGem = DataManager.Instance.ConvertGoldToGem(_priceUpgradeCoin);
            TextPower.text = DataManager.Instance.GetAttackSubShipPoint(ItemInfo.Id) + string.Empty;
        }

        if (ItemInfo.Type == (int)PartType.COREPOWER)
        {
            _priceUpgradeCoin = DataManager.Instance.GetUpgradePricePowercore(ItemInfo.Id, ItemInfo.Level);
            _priceUpgradeGem = DataManager.Instance.ConvertGoldToGem(_priceUpgradeCoin);
            TextPower.text = DataManager.Instance.GetPowerCorePoint(ItemInfo.Id) + string.Empty;
        }
        // The gem price is derived before these adjustments. A locked part costs 100 times more to
        // unlock. An unlocked part gets 15% off for premium players with integer math, so 1000
        // becomes 850 and 999 becomes 850.
        if (!ItemInfo.IsUnlock)
        {
            _priceUpgradeCoin *= 100;
            _priceUpgradeGem *= 100;
        }
        else if(Preference.Instance.DataGame.IsPremium)
        {
            _priceUpgradeCoin -= _priceUpgradeCoin * 15 / 100;
            _priceUpgradeGem -= _priceUpgradeGem * 15 / 100;
        }

        ButtonUpgradeCoin.GetComponentInChildren<Text>(true).text = FormatUtil.FormatMoneyDetail(_priceUpgradeCoin);
        ButtonUpgradeGem.GetComponentInChildren<Text>(true).text = FormatUtil.FormatMoneyDetail(_priceUpgradeGem);

        for (var i = 0; i < Skills.Length; i++)
        {
            Skills[i].GetComponent<Image>().sprite = PrefabController.GetSkillSprite(ItemInfo, i);
        }
        // Slot 0 is grayed until level 10, slot 1 until rank 1, and slot 2 until rank 2. Skills
        // needs at least three entries.
        Skills[0].GetComponent<Image>().material = ItemInfo.Level < 10 ? PrefabController.ScaleScaleMaterial : null;
        Skills[1].GetComponent<Image>().material = ItemInfo.Rank < 1 ? PrefabController.ScaleScaleMaterial : null;
        Skills[2].GetComponent<Image>().material = ItemInfo.Rank < 2 ? PrefabController.ScaleScaleMaterial : null;
    }
    #endregion
}
