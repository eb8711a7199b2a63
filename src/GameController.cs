/*
 * Acts as the persistent root of the game. Awake sets a 60 fps target, derives CanvasScale from
 * the screen height, and copies the service components found on this object or its children into
 * static fields that other code reads directly. Start disables screen sleep and keeps the object
 * across scene loads, while pause and quit record the time and save preferences. Purchase spends
 * coin or gem after a balance check, and PurchaseSuccess grants the rewards of a completed store
 * purchase and refreshes any open UI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Lớp quản lý toàn bộ kiến trúc chính của game : Quản lý chung.
/// </summary>
public class GameController : BaseController
{
    [HideInInspector]
    public static DialogManager DialogManager;
    [HideInInspector]
    public static ScreenManager ScreenManager;
    [HideInInspector]
    public static AudioController AudioController;
    [HideInInspector]
    public static AdsController AdsController;
    [HideInInspector]
    public static PurchaseController PurchaseController;
    [HideInInspector]
    public static AnalyticsController AnalyticsController;
    [HideInInspector]
    public static PlayServiceController PlayServiceController;
    [HideInInspector]
    public static PrefabController PrefabController;
    [HideInInspector]
    public static APIHelper APIHelper;
    [HideInInspector]
    public static FacebookHelper FacebookHelper;
    /// <summary>
    /// Reference layout size in pixels; CanvasScale compares the real screen height against
    /// SCREEN_GRAPHIC_HEIGHT.
    /// </summary>
    [HideInInspector]
    public static float SCREEN_GRAPHIC_WIDTH = 720;
    [HideInInspector]
    public static float SCREEN_GRAPHIC_HEIGHT = 1280;
    /// <summary>
    /// The reference height divided by the real screen height; e.g. a 1920-pixel-tall screen gives
    /// 1280 / 1920 ≈ 0.667.
    /// </summary>
    [HideInInspector]
    public float CanvasScale;
    [HideInInspector]
    public float HexaScale = 1;

    private static GameController _gameController;
    /// <summary>
    /// Found with FindObjectOfType on first access and cached; it stays null if no GameController
    /// is loaded.
    /// </summary>
    public static GameController Instance
    {
        get
        {
            if (_gameController == null)
            {
                _gameController = FindObjectOfType<GameController>();
            }
            return _gameController;
        }
    }

    /// <summary>
    /// Stores the current local time as ticks in LastOnlineTime, then saves preferences.
    /// </summary>
    public void OnApplicationQuit()
    {
        Preference.Instance.DataGame.LastOnlineTime = System.DateTime.Now.Ticks;
        Preference.Instance.SaveData();
    }

    /// <summary>
    /// Preferences are saved on both pause and resume, but only a pause updates LastOnlineTime.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Preference.Instance.DataGame.LastOnlineTime = System.DateTime.Now.Ticks;
        }
        Preference.Instance.SaveData();
    }


    // Use this for initialization
    void Awake()
    {
        Application.targetFrameRate = 60;
        CanvasScale = SCREEN_GRAPHIC_HEIGHT / Screen.height;

        // The true argument also finds inactive children; FacebookHelper and APIHelper are looked
        // up only on this object itself.
        DialogManager = GetComponentInChildren<DialogManager>(true);
        FacebookHelper = GetComponent<FacebookHelper>();
        APIHelper = GetComponent<APIHelper>();
        ScreenManager = GetComponentInChildren<ScreenManager>(true);
        AudioController = GetComponentInChildren<AudioController>(true);
        AdsController = GetComponentInChildren<AdsController>(true);
        PurchaseController = GetComponentInChildren<PurchaseController>(true);
        AnalyticsController = GetComponentInChildren<AnalyticsController>(true);
        PlayServiceController = GetComponentInChildren<PlayServiceController>(true);
        PrefabController = GetComponentInChildren<PrefabController>(true);
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Keeps this object, and so every service cached in Awake, alive across scene loads.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// byGold true spends Coin and false spends Gem. A short balance shows a notice and returns
    /// false with nothing changed; otherwise price is deducted and true returned. A price equal to
    /// the balance succeeds and leaves zero. Nothing is saved here.
    /// </summary>
    public bool Purchase(bool byGold, int price)
    {
        if (byGold)
        {
            if (Preference.Instance.DataGame.PlayerProfile.Coin < price)
            {
                DialogManager.DialogNoti.Show("NOT ENOUGHT COIN.", "OPPS!", Color.red);
                return false;
            }
            Preference.Instance.DataGame.PlayerProfile.Coin -= price;
        }
        else
        {
            if (Preference.Instance.DataGame.PlayerProfile.Gem < price)
            {
                DialogManager.DialogNoti.Show("NOT ENOUGHT GEM.", "OPPS!", Color.red);
                return false;
            }
            Preference.Instance.DataGame.PlayerProfile.Gem -= price;
        }
        return true;
    }

    public string LinkGame()
    {
        return "https://play.google.com/store/apps/details?id=com.tortedex.pirates.of.galaxy";
    }
    public string LinkStore()
    {
        return "https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID";
    }

    /// <summary>
    /// Analytics is logged first for every id, with the product price rounded to an int, or 0 when
    /// no product matches. The offer and starter packages grant fixed bundles and return early. Any
    /// other id must match a DataManager product, whose Value is added as gems and VipPoint as VIP
    /// points.
    /// </summary>
    public void PurchaseSuccess(string id)
    {
        int price;
        if (DataManager.Instance.GetProductInfo(id) != null)
        {
            price = Mathf.RoundToInt(DataManager.Instance.GetProductInfo(id).Price);
        }
        else
        {
            price = 0;
        }

        AnalyticsController.LogEventPurchase(id, price);

        // The offer grants 1000 gems, 1000 VIP points and 250000 coins, then advances
        // CurrentOfferPart.Rank to the next part.
        if (id.Equals(PurchaseController.OfferPackage))
        {
            DialogManager.DialogInstantEvolution.Hide();
            Preference.Instance.DataGame.PlayerProfile.Gem += 1000;
            DataManager.Instance.AddVipPoint(1000);
            Preference.Instance.DataGame.PlayerProfile.Coin += 250000;
            DataManager.Instance.CurrentOfferPart.Rank += 1;
            // When TabOption is 1, the matching list is refreshed and its icon passed to the
            // dialog: Type 1 picks tiny ships, Type 2 power cores, and any other type the ship
            // list.
            if (ScreenManager.MainController.TabOption.Value == 1)
            {
                UpgradeItem itemUpgrade = ScreenManager.MainController.UpgradePanel.ShipItems;
                if (DataManager.Instance.CurrentOfferPart.Type == 1)
                {
                    itemUpgrade = ScreenManager.MainController.UpgradePanel.TinyShipItems;
                }
                else if (DataManager.Instance.CurrentOfferPart.Type == 2)
                {
                    itemUpgrade = ScreenManager.MainController.UpgradePanel.PowerCoreItems;
                }
                itemUpgrade.RefeshInfo();
                DialogManager.DialogNewDevice.Show(DataManager.Instance.CurrentOfferPart, itemUpgrade.GetIconTransform());
            }
            else
            {
                DialogManager.DialogNewDevice.Show(DataManager.Instance.CurrentOfferPart, null);
            }

            DialogManager.StartCoinEffect(DialogManager.transform.position);
            DialogManager.StartGemEffect(DialogManager.transform.position);
            return;
        } else if (id.Equals(PurchaseController.StarterPackage))
        {
            DialogManager.DialogStarterPackage.Hide();
            Preference.Instance.DataGame.PlayerProfile.Gem += 2000;
            DataManager.Instance.AddVipPoint(1000);
            Preference.Instance.DataGame.PlayerProfile.Coin += 100000;
            if (ScreenManager.MainController)
            {
                ScreenManager.MainController.Home.ButtonStarterPackage.gameObject.SetActive(false);
            }
            Preference.Instance.DataGame.StarterPackPurchased = true;
            DialogManager.DialogPurchaseSuccess.Show(2000, 1000, 7);
            return;
        }
        var product = DataManager.Instance.GetProductInfo(id);
        if (product == null) return;
        int goldReceived = product.Value;
        int vipPoint = product.VipPoint;
        DataManager.Instance.AddVipPoint(vipPoint);

        // The sale multiplier applies only to the first purchase of the sale product; e.g. Value
        // 500 with SaleValue 2 gives 1000 gems, and PurchaseSale then blocks the bonus for later
        // purchases.
        if (product.ProductId.Equals(Preference.Instance.DataGame.ProductSale) && Preference.Instance.DataGame.PurchaseSale == false)
        {
            goldReceived *= Preference.Instance.DataGame.SaleValue;
            Preference.Instance.DataGame.PurchaseSale = true;
            ScreenManager.MainController.ShopPanel.ProductItemSale.SetPurchase(Preference.Instance.DataGame.PurchaseSale);
        }
        Preference.Instance.DataGame.PlayerProfile.Gem += goldReceived;
        DialogManager.DialogPurchaseSuccess.Show(goldReceived, vipPoint, product.Id);
        if (ScreenManager.MainController)
        {
            ScreenManager.MainController.Home.CheckVipWarning();
        }

        // The premium product also grants its gem value above, then sets IsPremium and stores the
        // purchase time as DateTime.ToBinary.
        if (product.ProductId.Equals(PurchaseController.ProductPremium))
        {
            DialogManager.DialogPremium.Hide();
            Preference.Instance.DataGame.IsPremium = true;
            Preference.Instance.DataGame.TimeBuyPremium = System.DateTime.Now.ToBinary();
            if (ScreenManager.MainController)
            {
                ScreenManager.MainController.Home.InitPremium();
            }
        }
    }
}
