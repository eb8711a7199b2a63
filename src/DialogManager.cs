/*
 * Creates dialog popups on demand from prefabs and plays on-screen fly effects for coins, gems and
 * energy. Each dialog property instantiates its prefab through createDialog the first time it is
 * read. It then caches the component and returns that same instance on later reads. createDialog
 * also records every popup in ListDialogs, so HideAllDialog and GetNumberActiveDialog can walk all
 * dialogs created so far. Dialogs are created inactive under ParentDialog, so callers must show
 * them themselves. The effect methods spawn images under the same ParentDialog, tween them with
 * DOTween sequences and destroy each image when its sequence completes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : BaseController
{
    /// <summary>
    /// Holds every dialog and effect image created here. createDialog parents with
    /// worldPositionStays false, so each prefab keeps its own local layout instead of being shifted
    /// to preserve a world position.
    /// </summary>
    public RectTransform ParentDialog;

    /// <summary>
    /// Each prefab below is instantiated by its matching property the first time that property is
    /// read. Its root must carry a Popup component of that property's type, or the cast in the
    /// getter throws.
    /// </summary>
    public GameObject VictoryPrefab;
    public GameObject LoadPrefab;
    public GameObject SelectPartPrefab;
    public GameObject PausePrefab;
    public GameObject ReplacePlanePrefab;
    public GameObject NotiPrefab;
    public GameObject BuyBoosterPrefab;
    public GameObject SettingPrefab;
    public GameObject AboutUsPrefab;
    public GameObject SecondChancePrefab;
    public GameObject DailyBonusPrefab;
    public GameObject OpenChestPrefab;
    public GameObject ToastPrefab;
    public GameObject GameOverPrefab;
    public GameObject VipPrefab;
    public GameObject PurchaseSuccessPrefab;
    public GameObject PlayerSaidPrefab;
    public GameObject PremiumPrefab;
    public GameObject BuyEnergyPrefab;
    public GameObject DailyPremiumPrefab;
    public GameObject RankPrefab;
    public GameObject TutorialPrefab;
    public GameObject EvolutionPrefab;
    public GameObject InstantEvolutionPrefab;
    public GameObject NewDevicePrefab;
    public GameObject BoxPrefab;
    public GameObject OpenBoxPrefab;
    public GameObject DropRatePrefab;
    public GameObject ConfirmPurchasePrefab;
    public GameObject RateUsPrefab;
    public GameObject StarterPackage;
    public GameObject DronesPrefab;

    /// <summary>
    /// Sprites flown by StartCoinEffect, StartGemEffect and StartEnergyEffect respectively.
    /// </summary>
    public Sprite CoinSprite;
    public Sprite GemSprite;
    public Sprite EnergySprite;

    private DialogVictory _dialogVictory;
    public DialogVictory DialogVictory
    {
        get
        {
            // Unity's overloaded bool test on objects is false for both null and a destroyed
            // object. So a dialog destroyed elsewhere is built again from VictoryPrefab on the
            // next read instead of a dead reference being returned. Every getter below follows
            // this same pattern.
            if (_dialogVictory)
                return _dialogVictory;
            else
            {
                // The assignment expression both caches the new dialog and returns it, so later
                // reads take the branch above.
                return _dialogVictory = (DialogVictory)createDialog(VictoryPrefab);
            }
        }
    }

    private DialogLoad _dialogLoad;
    public DialogLoad DialogLoad
    {
        get
        {
            if (_dialogLoad)
                return _dialogLoad;
            else
            {
                return _dialogLoad = (DialogLoad)createDialog(LoadPrefab);
            }
        }
    }

    private DialogSelectPart _dialogSelectPart;
    public DialogSelectPart DialogSelectPart
    {
        get
        {
            if (_dialogSelectPart)
                return _dialogSelectPart;
            else
            {
                return _dialogSelectPart = (DialogSelectPart)createDialog(SelectPartPrefab);
            }
        }
    }

    private DialogPause _dialogPause;
    public DialogPause DialogPause
    {
        get
        {
            if (_dialogPause)
                return _dialogPause;
            else
            {
                return _dialogPause = (DialogPause)createDialog(PausePrefab);
            }
        }
    }

    private DialogReplacePlane _dialogReplacePlane;
    public DialogReplacePlane DialogReplacePlane
    {
        get
        {
            if (_dialogReplacePlane)
                return _dialogReplacePlane;
            else
            {
                return _dialogReplacePlane = (DialogReplacePlane)createDialog(ReplacePlanePrefab);
            }
        }
    }

    private DialogNoti _dialogNoti;
    public DialogNoti DialogNoti
    {
        get
        {
            if (_dialogNoti)
                return _dialogNoti;
            else
            {
                return _dialogNoti = (DialogNoti)createDialog(NotiPrefab);
            }
        }
    }

    private DialogBuyBooster _dialogBuyBooster;
    public DialogBuyBooster DialogBuyBooster
    {
        get
        {
            if (_dialogBuyBooster)
                return _dialogBuyBooster;
            else
            {
                return _dialogBuyBooster = (DialogBuyBooster)createDialog(BuyBoosterPrefab);
            }
        }
    }

    private DialogSetting _dialogSetting;
    public DialogSetting DialogSetting
    {
        get
        {
            if (_dialogSetting)
                return _dialogSetting;
            else
            {
                return _dialogSetting = (DialogSetting)createDialog(SettingPrefab);
            }
        }
    }

    private DialogAboutUs _dialogAboutUs;
    public DialogAboutUs DialogAboutUs
    {
        get
        {
            if (_dialogAboutUs)
                return _dialogAboutUs;
            else
            {
                return _dialogAboutUs = (DialogAboutUs)createDialog(AboutUsPrefab);
            }
        }
    }

    private DialogSecondChance _dialogSecondChance;
    public DialogSecondChance DialogSecondChance
    {
        get
        {
            if (_dialogSecondChance)
                return _dialogSecondChance;
            else
            {
                return _dialogSecondChance = (DialogSecondChance)createDialog(SecondChancePrefab);
            }
        }
    }

    private DialogDailyBonus _dialogDailyBonus;
    public DialogDailyBonus DialogDailyBonus
    {
        get
        {
            if (_dialogDailyBonus)
                return _dialogDailyBonus;
            else
            {
                return _dialogDailyBonus = (DialogDailyBonus)createDialog(DailyBonusPrefab);
            }
        }
    }

    private DialogOpenChest _dialogOpenChest;
    public DialogOpenChest DialogOpenChest
    {
        get
        {
            if (_dialogOpenChest)
                return _dialogOpenChest;
            else
            {
                return _dialogOpenChest = (DialogOpenChest)createDialog(OpenChestPrefab);
            }
        }
    }

    private Toast _toast;
    /// <summary>
    /// Toast is created through the same path as the dialogs, so it is also in ListDialogs. It
    /// counts toward GetNumberActiveDialog and is hidden by HideAllDialog while active.
    /// </summary>
    public Toast Toast
    {
        get
        {
            if (_toast)
                return _toast;
            else
            {
                return _toast = (Toast)createDialog(ToastPrefab);
            }
        }
    }
    private DialogGameOver _dialogGameOver;
    public DialogGameOver DialogGameOver
    {
        get
        {
            if (_dialogGameOver)
                return _dialogGameOver;
            else
            {
                return _dialogGameOver = (DialogGameOver)createDialog(GameOverPrefab);
            }
        }
    }

    private DialogVip _dialogVip;
    public DialogVip DialogVip
    {
        get
        {
            if (_dialogVip)
                return _dialogVip;
            else
            {
                return _dialogVip = (DialogVip)createDialog(VipPrefab);
            }
        }
    }

    private DialogPurchaseSuccess _dialogPurchaseSuccess;
    public DialogPurchaseSuccess DialogPurchaseSuccess
    {
        get
        {
            if (_dialogPurchaseSuccess)
                return _dialogPurchaseSuccess;
            else
            {
                return _dialogPurchaseSuccess = (DialogPurchaseSuccess)createDialog(PurchaseSuccessPrefab);
            }
        }
    }

    private DialogPlayerSaid _dialogPlayerSaid;
    public DialogPlayerSaid DialogPlayerSaid
    {
        get
        {
            if (_dialogPlayerSaid)
                return _dialogPlayerSaid;
            else
            {
                return _dialogPlayerSaid = (DialogPlayerSaid)createDialog(PlayerSaidPrefab);
            }
        }
    }

    private DialogPremium _dialogPremium;
    public DialogPremium DialogPremium
    {
        get
        {
            if (_dialogPremium)
                return _dialogPremium;
            else
            {
                return _dialogPremium = (DialogPremium)createDialog(PremiumPrefab);
            }
        }
    }

    private DialogBuyEnergy _dialogBuyEnergy;
    public DialogBuyEnergy DialogBuyEnergy
    {
        get
        {
            if (_dialogBuyEnergy)
                return _dialogBuyEnergy;
            else
            {
                return _dialogBuyEnergy = (DialogBuyEnergy)createDialog(BuyEnergyPrefab);
            }
        }
    }

    private DialogDailyPremium _dialogDailyPremium;
    public DialogDailyPremium DialogDailyPremium
    {
        get
        {
            if (_dialogDailyPremium)
                return _dialogDailyPremium;
            else
            {
                return _dialogDailyPremium = (DialogDailyPremium)createDialog(DailyPremiumPrefab);
            }
        }
    }

    private DialogRank _dialogRank;
    public DialogRank DialogRank
    {
        get
        {
            if (_dialogRank)
                return _dialogRank;
            else
            {
                return _dialogRank = (DialogRank)createDialog(RankPrefab);
            }
        }
    }

    private TutorialController _tutorialController;
    /// <summary>
    /// TutorialController is created and registered like a dialog, so HideAllDialog also hides it
    /// while it is active.
    /// </summary>
    public TutorialController TutorialController
    {
        get
        {
            if (_tutorialController)
                return _tutorialController;
            else
            {
                return _tutorialController = (TutorialController)createDialog(TutorialPrefab);
            }
        }
    }

    private DialogEvolution _dialogEvolution;
    public DialogEvolution DialogEvolution
    {
        get
        {
            if (_dialogEvolution)
                return _dialogEvolution;
            else
            {
                return _dialogEvolution = (DialogEvolution)createDialog(EvolutionPrefab);
            }
        }
    }

    private DialogInstantEvolution _dialogInstantEvolution;
    public DialogInstantEvolution DialogInstantEvolution
    {
        get
        {
            if (_dialogInstantEvolution)
                return _dialogInstantEvolution;
            else
            {
                return _dialogInstantEvolution = (DialogInstantEvolution)createDialog(InstantEvolutionPrefab);
            }
        }
    }

    private DialogNewDevice _dialogNewDevice;
    public DialogNewDevice DialogNewDevice
    {
        get
        {
            if (_dialogNewDevice)
                return _dialogNewDevice;
            else
            {
                return _dialogNewDevice = (DialogNewDevice)createDialog(NewDevicePrefab);
            }
        }
    }

    /// <summary>
    /// Unlike the other backing fields, this one is public, so Unity serializes it. An instance
    /// assigned in the Inspector is returned as is instead of one being created from BoxPrefab.
    /// </summary>
    public DialogBox _dialogBox;
    public DialogBox DialogBox
    {
        get
        {
            if (_dialogBox)
                return _dialogBox;
            else
            {
                return _dialogBox = (DialogBox)createDialog(BoxPrefab);
            }
        }
    }

    private DialogOpenBox _dialogOpenBox;
    public DialogOpenBox DialogOpenBox
    {
        get
        {
            if (_dialogOpenBox)
                return _dialogOpenBox;
            else
            {
                return _dialogOpenBox = (DialogOpenBox)createDialog(OpenBoxPrefab);
            }
        }
    }

    private DialogDropRate _dialogDropRate;
    public DialogDropRate DialogDropRate
    {
        get
        {
            if (_dialogDropRate)
                return _dialogDropRate;
            else
            {
                return _dialogDropRate = (DialogDropRate)createDialog(DropRatePrefab);
            }
        }
    }

    private DialogConfirmPurchase _dialogConfirmPurchase;
    public DialogConfirmPurchase DialogConfirmPurchase
    {
        get
        {
            if (_dialogConfirmPurchase)
                return _dialogConfirmPurchase;
            else
            {
                return _dialogConfirmPurchase = (DialogConfirmPurchase)createDialog(ConfirmPurchasePrefab);
            }
        }
    }

    private DialogRateUs _dialogRateUs;
    public DialogRateUs DialogRateUs
    {
        get
        {
            if (_dialogRateUs)
                return _dialogRateUs;
            else
            {
                return _dialogRateUs = (DialogRateUs)createDialog(RateUsPrefab);
            }
        }
    }

    private DialogStarterPackage _dialogStarterPackage;
    public DialogStarterPackage DialogStarterPackage
    {
        get
        {
            if (_dialogStarterPackage)
                return _dialogStarterPackage;
            else
            {
                // Reads the StarterPackage prefab field, which is named without the Prefab suffix
                // used by the others.
                return _dialogStarterPackage = (DialogStarterPackage)createDialog(StarterPackage);
            }
        }
    }

    private DialogDrone _dialogDrone;
    public DialogDrone DialogDrone
    {
        get
        {
            if (_dialogDrone)
                return _dialogDrone;
            else
            {
                return _dialogDrone = (DialogDrone)createDialog(DronesPrefab);
            }
        }
    }

    /// <summary>
    /// Filled only by createDialog, in creation order, and nothing in this class removes entries.
    /// It is hidden in the Inspector but still public for other code to read.
    /// </summary>
    [HideInInspector] public List<Popup> ListDialogs = new List<Popup>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region Dialog Not Control
    /// <summary>
    /// Calls Hide only on popups whose own active flag is set, so already closed dialogs are
    /// skipped. What Hide then does to the object is up to Popup.
    /// </summary>
    public void HideAllDialog()
    {
        foreach (var item in ListDialogs)
        {
            if (item.gameObject.activeSelf)
            {
                item.Hide();
            }
        }
    }

    /// <summary>
    /// Shared by every dialog property; it is the only place that adds to ListDialogs.
    /// </summary>
    private Popup createDialog(GameObject prefab)
    {
        var dialogObject = Instantiate(prefab);
        // The new object is switched off straight after Instantiate, so it stays hidden until the
        // caller sets it up and shows it.
        dialogObject.SetActive(false);
        dialogObject.transform.SetParent(ParentDialog, false);
        var popup = dialogObject.GetComponent<Popup>();
        ListDialogs.Add(popup);
        return popup;
    }

    /// <summary>
    /// Uses activeSelf, so a popup switched on under an inactive parent still counts. With three
    /// dialogs created and one of them open, the result is 1; before any dialog exists it is 0.
    /// </summary>
    public int GetNumberActiveDialog()
    {
        int countActive = 0;
        foreach (var item in ListDialogs)
        {
            if (item.gameObject.activeSelf)
            {
                countActive++;
            }
        }

        return countActive;
    }

    /// <summary>
    /// Flies one image from position to endPosition after a short delay, spinning it on the way and
    /// shrinking it to nothing at the end. The image is then destroyed.
    /// </summary>
    public void StartItemEffect(Sprite sprite, Vector2 position, Vector2 endPosition)
    {
        var image = CreateImage(sprite, ParentDialog);

        image.transform.position = position;

        // Float Random.Range includes both ends, so the move lasts 0.6 to 1 second. The same value
        // sets the spin length below.
        float time = Random.Range(0.6f, 1f);

        // The sequence runs a 0.2 to 0.3 second wait, then the move, then a 0.25 second shrink.
        DOTween.Sequence().AppendInterval(Random.Range(0.2f, 0.3f)).AppendCallback(() =>
        {
            // The spin is started from a callback, so it runs alongside the move and shrink
            // instead of delaying them. Its length of time + 0.25 matches move plus shrink: with
            // time 0.8 the spin lasts 1.05 seconds and ends as the image reaches scale 0.
            image.transform.DORotate(new Vector3(0, 0, 360), time + 0.25f, RotateMode.FastBeyond360);
        }).Append(image.transform.DOMove(endPosition, time).SetEase(Ease.InQuad))
            .Append(image.transform.DOScale(0, 0.25f)).OnComplete(() =>
        {
            // Runs only after the whole sequence has finished, so the image is gone once it has
            // shrunk.
            Destroy(image.gameObject);
        });
    }

    /// <summary>
    /// Aims at the coin icon on the main screen. If MainController is missing or destroyed, the
    /// coins fly toward (0,0,0). Integer Random.Range excludes its maximum, so 10 to 19 images are
    /// spawned.
    /// </summary>
    public void StartCoinEffect(Vector2 position)
    {
        Vector3 endPosition = Vector3.zero;
        if (GameController.ScreenManager.MainController)
        {
            endPosition = GameController.ScreenManager.MainController.CoinImage.transform.position;
        }

        StartMoneyEffect(position, CoinSprite, endPosition, UnityEngine.Random.Range(10, 20));
    }

    /// <summary>
    /// Same as StartCoinEffect, aiming at the gem icon and flying GemSprite.
    /// </summary>
    public void StartGemEffect(Vector2 position)
    {
        Vector3 endPosition = Vector3.zero;
        if (GameController.ScreenManager.MainController)
        {
            endPosition = GameController.ScreenManager.MainController.GemImage.transform.position;
        }

        StartMoneyEffect(position, GemSprite, endPosition, UnityEngine.Random.Range(10, 20));
    }

    /// <summary>
    /// Same as StartCoinEffect, aiming at the energy icon and flying EnergySprite.
    /// </summary>
    public void StartEnergyEffect(Vector2 position)
    {
        Vector3 endPosition = Vector3.zero;
        if (GameController.ScreenManager.MainController)
        {
            endPosition = GameController.ScreenManager.MainController.EnergyImage.transform.position;
        }

        StartMoneyEffect(position, EnergySprite, endPosition, UnityEngine.Random.Range(10, 20));
    }

    /// <summary>
    /// Plays the fly sound once, however many images follow. With count 0 or less, only the sound
    /// plays.
    /// </summary>
    public void StartMoneyEffect(Vector2 position, Sprite sprite, Vector3 endPosition, int count)
    {
        GameController.AudioController.PlayOneShot("Audios/Effect/coin_fly");

        for (int i = 0; i < count; i++)
    {
            var image = CreateImage(sprite, ParentDialog);

            // The Vector2 converts with z set to 0, so every image starts on the same plane.
            image.transform.position = position;

            // Each image has its own random duration of 1 to 1.5 seconds. The first quarter is a
            // burst outward and the remaining three quarters are the flight: 1.2 gives 0.3 and 0.9
            // seconds.
            float playTime = Random.Range(1f, 1.5f);

            // The offset is read after the image is placed, so it is relative to the start point
            // in anchored coordinates. The integer ranges give x from -150 to 149 and y from -50
            // to 149, so the burst spreads mostly upward.
            var random_x = image.rectTransform.anchoredPosition.x + Random.Range(-150, 150);
            var random_y = image.rectTransform.anchoredPosition.y + Random.Range(-50, 150);

            // Snapping is off, so the burst keeps fractional positions. The flight uses DOMove in
            // world space toward endPosition.
            DOTween.Sequence().Append(image.rectTransform.DOAnchorPos
                (new Vector2(random_x, random_y), playTime / 4f, false)).Append(image.transform
                .DOMove(endPosition, playTime * 3f / 4 ).SetEase(Ease.InQuad)).OnComplete(() =>
            {
                Destroy(image.gameObject);
            });
        }
    }

    #endregion

}
