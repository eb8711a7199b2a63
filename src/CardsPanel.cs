/*
 * A Unity UI panel for browsing card types, choosing one of a card's levels, showing that level's
 * bonus and requirements, and unlocking it with gold or gems. Start focuses card 0 and wires the
 * buttons. SetFocusCard loads a card through SetInfoCard, then shows level 0 through SetInfo.
 * SetInfo stores the chosen level and its two prices in fields that UnlockCurent later reads, so a
 * level must be shown before it can be bought.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;

public class CardsPanel : GameState
{
	public Button[] ButtonCards;
    public CardItem[] CardItems;
    public Text TotalValue;
    public Text TextName;
    public Text TextDes;
    public Text ValueCard;
    public Button ButtonCoin;
    public Button ButtonGem;
    public GameObject GoPurchased;
    public Vector2 CardSmallSize;
    public Image ImageCard;
    private CardInfo _currentCard;
    private int _currentCardLevel;
    public Text TextRequireStar;
    public Text TextRequireVip;
    public Image ImageRequireVip;

    public RectTransform ScrollRectCards;
    public RectTransform RectDetail;

    public override void Start()
    {
        base.Start();

        SetFocusCard(0);

        for (int i = 0; i < ButtonCards.Length; i++)
        {
            // Each lambda gets its own copy of the index. Capturing i directly would give every
            // button the loop's final value.
            int id = i;
            ButtonCards[i].onClick.AddListener(() =>
            {
                SetFocusCard(id);
            });
        }

        for (int i = 0; i < CardItems.Length; i++)
        {
            int id = i;
            CardItems[i].Button.onClick.AddListener(() =>
            {
                // The level is read from the item when it is clicked, not taken from the item's
                // index.
                SetInfo(CardItems[id].Level);
            });
        }

        ButtonCoin.onClick.AddListener(() =>
        {
            UnlockCurent(true);
        });

        ButtonGem.onClick.AddListener(() =>
        {
            UnlockCurent(false);
        });

        StartCoroutine(RePos());
    }

    IEnumerator RePos()
    {
        // Waiting until the end of the frame lets layout compute the rect sizes used below.
        yield return new WaitForEndOfFrame();
        // Example: with a panel height of 1000, RectDetail at y -300 and a height of 200, the
        // bottom offset becomes -300 + 100 + 500 = 300.
        ScrollRectCards.offsetMin = new Vector2(ScrollRectCards.offsetMin.x, RectDetail.transform.localPosition.y + RectDetail.rect.size.y / 2 + GetComponent<RectTransform>().rect.size.y / 2);
    }

    private void SetFocusCard(int id)
    {
        for (int i = 0; i < ButtonCards.Length; i++)
        {
            ButtonCards[i].DOKill();
            // Every card shrinks to CardSmallSize over 0.25 s and is tinted grey.
            ButtonCards[i].GetComponent<RectTransform>().DOSizeDelta(CardSmallSize, 0.25f);
            ButtonCards[i].GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);
        }

        // The focused card grows by 1.3, so 100x150 becomes 130x195, and is shown at full colour.
        ButtonCards[id].GetComponent<RectTransform>().DOSizeDelta(CardSmallSize * 1.3f, 0.25f);
        ButtonCards[id].GetComponent<Image>().color = Color.white;

        SetInfoCard(id);

        // _currentCard must be set before this call, because SetInfo reads it. Switching cards
        // always resets the focus to level 0.
        SetInfo(0);
    }

    public void SetInfoCard(int id)
    {
        _currentCard = DataManager.Instance.CardsData.Params[id];

        for (int i = 0; i < CardItems.Length; i++)
        {
            CardItems[i].SetInfo(_currentCard, Preference.Instance.DataGame.PlayerProfile.CardsInfo[id].IsUnlock[i]);
        }
    }

    public override void Open()
    {
        base.Open();

        MainController.SwipeMenu.gameObject.SetActive(true);
    }

    public void SetInfo(int level)
    {
        _currentCardLevel = level;
        
        for (int i = 0; i < CardItems.Length; i++)
        {
            CardItems[i].SetFocus(false);
        }
        CardItems[_currentCardLevel].SetFocus(true);

        // SUPER_TIME values are shown in seconds; every other card type is shown as a percentage.
        TotalValue.text = "Total: " + DataManager.Instance.GetTotalBuffCard((CardType)_currentCard.CardId) + (_currentCard.CardId == (int)CardType.SUPER_TIME ? "s" : "%");
        TextName.text = TextData.CARD_NAME[_currentCard.CardId];
        TextDes.text = TextData.CARD_DES[_currentCard.CardId];
        ValueCard.text = _currentCard.CardValues[_currentCardLevel] + (_currentCard.CardId == (int)CardType.SUPER_TIME ? "s" : "%");
        GoPurchased.gameObject.SetActive(Preference.Instance.DataGame.PlayerProfile.CardsInfo[_currentCard.CardId].IsUnlock[_currentCardLevel]);
        // The buy buttons are hidden whenever the purchased marker is shown.
        ButtonCoin.gameObject.SetActive(!GoPurchased.gameObject.activeInHierarchy);
        ButtonGem.gameObject.SetActive(!GoPurchased.gameObject.activeInHierarchy);

        ImageCard.sprite = CardItems[_currentCardLevel].ImageIcon.sprite;

        // These prices are kept for UnlockCurent. The gem price is derived from the gold price.
        _currentPriceCoin = _currentCard.PriceGold[level];
        _currentPriceGem = DataManager.Instance.ConvertGoldToGem(_currentPriceCoin);
        ButtonCoin.GetComponentInChildren<Text>(true).text = _currentPriceCoin + string.Empty;
        ButtonGem.GetComponentInChildren<Text>(true).text = _currentPriceGem + string.Empty;

        // Both requirement banners start hidden and are shown again only for a locked level.
        TextRequireStar.transform.parent.gameObject.SetActive(false);
        TextRequireVip.transform.parent.gameObject.SetActive(false);

        if (!Preference.Instance.DataGame.PlayerProfile.CardsInfo[_currentCard.CardId].IsUnlock[_currentCardLevel])
        {
            // Example: with RequireVip 3, a VipRank below 2 blocks the purchase. The VIP rule is
            // checked first, so a star requirement is shown only once the VIP rank is met.
            if (Preference.Instance.DataGame.PlayerProfile.VipRank < (_currentCard.RequireVip[_currentCardLevel] - 1))
            {
                TextRequireVip.text = "REQUIRE VIP " + _currentCard.RequireVip[_currentCardLevel];
                // The VIP sprite array is indexed from zero, so rank N uses entry N - 1.
                ImageRequireVip.sprite = PrefabController.SpritesVip[_currentCard.RequireVip[_currentCardLevel] - 1];
                TextRequireVip.transform.parent.gameObject.SetActive(true);
                ButtonCoin.gameObject.SetActive(false);
                ButtonGem.gameObject.SetActive(false);
            }
            else if (DataManager.Instance.CountStars < _currentCard.RequireStars[_currentCardLevel])
            {
                TextRequireStar.text = "REQUIRE " + _currentCard.RequireStars[_currentCardLevel] + " STAR";
                TextRequireStar.transform.parent.gameObject.SetActive(true);
                // A missing star requirement hides only the coin button, so the gem purchase stays
                // available.
                ButtonCoin.gameObject.SetActive(false);
            }
        }
    }

    int _currentPriceCoin;
    int _currentPriceGem;
    public void UnlockCurent(bool byGold)
    {
        // Nothing changes if the purchase fails.
        if (GameController.Purchase(byGold, byGold ? _currentPriceCoin : _currentPriceGem))
        {
            AudioController.PlayOneShot("Audios/Effect/unlock");

            // The flag is set before SetInfo so the refresh shows the level as purchased and hides
            // the buy buttons.
            Preference.Instance.DataGame.PlayerProfile.CardsInfo[_currentCard.CardId].IsUnlock[_currentCardLevel] = true;
            SetInfo(_currentCardLevel);
            CardItems[_currentCardLevel].SetInfo(_currentCard, true);
            // The achievement is counted only if it exists.
            if (DataManager.Instance.GetAchieveInfo(AchieveType.UNLOCK_CARD) != null)
                DataManager.Instance.GetAchieveInfo(AchieveType.UNLOCK_CARD).AddValue(1);
            ScreenManager.MainController.CheckAchievementAndQuest();
            AnalyticsController.LogEvent("unlock_card", "id", _currentCard.CardId);
        }
    }
}
