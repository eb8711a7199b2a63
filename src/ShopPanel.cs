/*
 * Runs a shop screen with a once-a-day free gift, a marked-up sale product, three coin packs, a
 * premium product and a row of offer slots, all drawn from the shared saved game data in
 * Preference.Instance.DataGame. Start attaches the button handlers, and these change the profile
 * directly. Open and Update check DataManager for a day change before RefreshInfo redraws the
 * screen from the saved data. Update also counts down, about once a second, to the next local
 * midnight.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopPanel : GameState
{
    public Button ButtonVipInfo;
    public Text TextTimeReset;
    public MyScrollRect ScrollRect;

    public Image FreeGiftImage;
    public GameObject GoClaimGift;
    public GameObject GoClaimedGift;
    public Button ButtonFreeGift;
    public Text TextValue;

    public Button ButtonBuyCoin1;
    public Button ButtonBuyCoin2;
    public Button ButtonBuyCoin3;
    public ProductItemSale ProductItemSale;
    public ProductItem ProductPremium;

    public ItemOfferProduct[] ItemOfferProducts;
    /// <summary>
    /// Collects frame time so the countdown runs about once a second instead of every frame.
    /// </summary>
    float _time = 0f;
    public override void Start()
    {
        ButtonVipInfo.onClick.AddListener(() =>
            {
                GameController.DialogManager.DialogVip.Show(1);
            });
        ButtonFreeGift.onClick.AddListener(() =>
            {
                // The flag is set before the reward is given, so later clicks do nothing until the
                // daily data sets it back.
                if (!Preference.Instance.DataGame.IsClaimedGiftDaily)
                {
                    Preference.Instance.DataGame.IsClaimedGiftDaily = true;
                    GoClaimGift.SetActive(!Preference.Instance.DataGame.IsClaimedGiftDaily);
                    GoClaimedGift.SetActive(Preference.Instance.DataGame.IsClaimedGiftDaily);
                    // DailyGiftId picks the reward: 0 gives coins, 1 gems and 2 energy, and any
                    // other value adds normal boxes and opens the box dialog. RefreshInfo picks
                    // its icon by the same mapping.
                    if (Preference.Instance.DataGame.DailyGiftId == 0)
                    {
                        Preference.Instance.DataGame.PlayerProfile.Coin += Preference.Instance.DataGame.DailyGiftValue;
                        GameController.DialogManager.StartCoinEffect(ButtonFreeGift.transform.position);
                    }
                    else if (Preference.Instance.DataGame.DailyGiftId == 1)
                    {
                        Preference.Instance.DataGame.PlayerProfile.Gem += Preference.Instance.DataGame.DailyGiftValue;
                        GameController.DialogManager.StartGemEffect(ButtonFreeGift.transform.position);
                    }
                    else if (Preference.Instance.DataGame.DailyGiftId == 2)
                    {
                        Preference.Instance.DataGame.PlayerProfile.Energy += Preference.Instance.DataGame.DailyGiftValue;
                        GameController.DialogManager.StartEnergyEffect(ButtonFreeGift.transform.position);
                    }
                    else
                    {
                        Preference.Instance.DataGame.PlayerProfile.NumNormalBox += Preference.Instance.DataGame.DailyGiftValue;
                        GameController.DialogManager.DialogOpenBox.Show(0);
                    }
                    // The shop notification dot follows the claim flag, so it hides once the gift
                    // is taken.
                    MainController.DotShop.gameObject.SetActive(!Preference.Instance.DataGame.IsClaimedGiftDaily);
                    GameController.AnalyticsController.LogEvent("claim_free_gift");
                }
            });

        ButtonBuyCoin1.onClick.AddListener(() =>
            {
                // Coins are added only when Purchase returns true. Each pack has a fixed exchange:
                // 100 gives 5000 coins, 1000 gives 70000 and 5000 gives 500000.
                if (GameController.Purchase(false, 100))
                {
                    Preference.Instance.DataGame.PlayerProfile.Coin += 5000;
                    GameController.DialogManager.StartCoinEffect(ButtonBuyCoin1.transform.position);
                }
            });
        ButtonBuyCoin2.onClick.AddListener(() =>
            {
                if (GameController.Purchase(false, 1000))
                {
                    Preference.Instance.DataGame.PlayerProfile.Coin += 70000;
                    GameController.DialogManager.StartCoinEffect(ButtonBuyCoin2.transform.position);
                }
            });
        ButtonBuyCoin3.onClick.AddListener(() =>
            {
                if (GameController.Purchase(false, 5000))
                {
                    Preference.Instance.DataGame.PlayerProfile.Coin += 500000;
                    GameController.DialogManager.StartCoinEffect(ButtonBuyCoin3.transform.position);
                }
            });
    }
    void Update()
    {
        _time += Time.deltaTime;
        if (_time >= 1)
        {
            // Resetting to zero rather than subtracting one drops the leftover fraction, so the
            // ticks can drift a little.
            _time = 0;
            var now = System.DateTime.Now;
            // Midnight at the start of the next local day. At 22:30:15 the difference is 1h29m45s,
            // so 5385 seconds are shown, with any fraction cut off by the cast.
            var tomorrow = now.AddDays(1).Date;
            var totalSecondsUntilTomorrow = ((long)(tomorrow - now).TotalSeconds);
            TextTimeReset.text = string.Format(TextData.RESET_QUEST2, FormatUtil.FormatTime(totalSecondsUntilTomorrow));
            // When a new day is found, the daily data is rebuilt, the premium reward is checked
            // and the screen is redrawn at once.
            if (DataManager.Instance.NextDay())
            {
                DataManager.Instance.InitDaily();
                MainController.CheckDailyPremium();
                RefreshInfo();
            }
        }
    }
    public void RefreshInfo()
    {
        GoClaimGift.SetActive(!Preference.Instance.DataGame.IsClaimedGiftDaily);
        GoClaimedGift.SetActive(Preference.Instance.DataGame.IsClaimedGiftDaily);
        if (Preference.Instance.DataGame.DailyGiftId == 0)
        {
            // The gift icon uses the same DailyGiftId mapping as the claim handler, so ids above 2
            // show the first box sprite.
            FreeGiftImage.sprite = GameController.PrefabController.IconPrize[(int)DialogDailyBonus.PrizeId.BONUS_COIN1];
        }
        else if (Preference.Instance.DataGame.DailyGiftId == 1)
        {
            FreeGiftImage.sprite = GameController.PrefabController.IconPrize[(int)DialogDailyBonus.PrizeId.BONUS_GEM1];
        }
        else if (Preference.Instance.DataGame.DailyGiftId == 2)
        {
            FreeGiftImage.sprite = GameController.PrefabController.IconPrize[(int)DialogDailyBonus.PrizeId.ENERGY];
        }
        else
        {
            FreeGiftImage.sprite = GameController.PrefabController.BoxsSprite[0];
        }
        TextValue.text = "+" + Preference.Instance.DataGame.DailyGiftValue;

        var productInfo = DataManager.Instance.GetProductInfo(Preference.Instance.DataGame.ProductSale);
        // If no product matches the saved sale id, the sale item is hidden.
        if (productInfo == null)
        {
            ProductItemSale.gameObject.SetActive(false);
        }
        else
        {
            ProductItemSale.gameObject.SetActive(true);
            ProductItemSale.ProductId = productInfo.ProductId;
            ProductItemSale.TextOldValue.text = FormatUtil.FormatMoneyDetail(productInfo.Value);
            // The shown value is the base value times SaleValue, with the base struck as the old
            // value. For example, Value 100 and SaleValue 2 show 200 beside 100, with the label
            // "x2".
            ProductItemSale.TextValue.text = FormatUtil.FormatMoneyDetail(productInfo.Value * Preference.Instance.DataGame.SaleValue);
            ProductItemSale.TextVipPoint.text = "+" + productInfo.VipPoint + " VIP POINT";
            ProductItemSale.TextSale.text = "x" + Preference.Instance.DataGame.SaleValue;
            ProductItemSale.ImageIcon.sprite = GameController.PrefabController.IconPackage[productInfo.Id];
            ProductItemSale.SetPurchase(Preference.Instance.DataGame.PurchaseSale);
            var price = GameController.PurchaseController.GetPrice(productInfo.ProductId);
            // If the store returns an empty price string, the configured Price followed by " USD"
            // is shown instead.
            if (!price.Equals(string.Empty))
            {
                ProductItemSale.TextPrice.text = price;
            }
            else
            {
                ProductItemSale.TextPrice.text = productInfo.Price + " USD";
            }
        }

        // By default GetComponentsInChildren returns only active children, so hidden product items
        // keep their old price text.
        foreach (var productItem in GetComponentsInChildren<ProductItem>())
        {
            productItem.SetPrice();
        }
        // Offers are generated only when none are saved. The loop below reads OfferInfos by slot
        // index, so it needs at least ItemOfferProducts.Length entries.
        if (Preference.Instance.DataGame.OfferInfos == null || Preference.Instance.DataGame.OfferInfos.Length == 0)
        {
            DataManager.Instance.RandomItemOffer();
        }
        for (int i = 0; i < ItemOfferProducts.Length; i++)
        {
            ItemOfferProducts[i].SetOfferInfo(Preference.Instance.DataGame.OfferInfos[i]);
        }
    }
    public override void Open()
    {
        base.Open();
        MainController.SwipeMenu.gameObject.SetActive(true);
        // The VIP info button's parent is shown only to players whose VipRank is below 1.
        ButtonVipInfo.transform.parent.gameObject.SetActive(Preference.Instance.DataGame.PlayerProfile.VipRank < 1);
        // The day change is checked before RefreshInfo, so the screen does not open with
        // yesterday's gift state. Unlike Update, this path does not call CheckDailyPremium.
        if (DataManager.Instance.NextDay())
        {
            DataManager.Instance.InitDaily();
        }
        RefreshInfo();
        // The premium product stays visible until IsPremium is set.
        ProductPremium.gameObject.SetActive(!Preference.Instance.DataGame.IsPremium);
    }
}
