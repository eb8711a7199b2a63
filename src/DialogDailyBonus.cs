/*
 * Daily lucky-card popup. Start collects the child DailyBonusItem cards once and starts the
 * background star animation. Show resets the cards and clears the daily-bonus flag, and
 * OnShowComplete then deals a random prize to each card. Tapping a card calls ShowResult, which
 * flips every card and records the tapped one. Claim grants that card's prize by id range, plays a
 * fly-in effect and logs an event.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;


public class DialogDailyBonus : Popup
{
    public Text Text;
    /// <summary>
    /// Filled only in Start; the array order decides which random prize each card receives in
    /// OnShowComplete.
    /// </summary>
    DailyBonusItem[] _dailyBonusItems;
    public Sprite SpriteStar;
    public Button ButtonClaim;
    DailyBonusItem _chooseItem;

    /// <summary>
    /// Claim groups ids into ranges: 0–5 go to boosters, 6–9 to coins, 10–11 to gems and ENERGY
    /// (12) to energy. SIZE (13) is the count.
    /// </summary>
    public enum PrizeId
    {
        BOOSMAGNET = 0,
        POWER_UP = 1,
        COIN = 2,
        HP = 3,
        SHIELD = 4,
        CLEAR_ENEMYTER = 5,
        BONUS_COIN1 = 6,
        BONUS_COIN2 = 7,
        BONUS_COIN3 = 8,
        BONUS_COIN4 = 9,
        BONUS_GEM1 = 10,
        BONUS_GEM2 = 11,
        ENERGY,
        SIZE
    };

    public Image ImageAvatar;
    // Start is called before the first frame update
    void Start()
    {
        _dailyBonusItems = GetComponentsInChildren<DailyBonusItem>();
        StartStarEff();
        for (int i = 0; i < _dailyBonusItems.Length; i++)
        {
            // Copies i so each listener keeps its own index; a lambda capturing the for-loop
            // variable would see its final value.
            var cardIndex = i;
            _dailyBonusItems[i].Button.onClick.AddListener(() =>
            {
                // Passes the card's Id, not its array index; ShowResult matches cards by Id.
                ShowResult(_dailyBonusItems[cardIndex].Id);
            });
        }
        ButtonClaim.onClick.AddListener(() => {
            Hide();
            GameController.AudioController.PlayOneShot("Audios/Effect/quest");
            // Every id up to CLEAR_ENEMYTER, including COIN (2), is added to NumBoosters at the
            // id's index, and the booster icon flies to the play button.
            if((int)_chooseItem.PrizeId<=(int)PrizeId.CLEAR_ENEMYTER)
            {
                Preference.Instance.DataGame.PlayerProfile.NumBoosters[(int)_chooseItem.PrizeId]+=_chooseItem.Value;
                GameController.DialogManager.StartItemEffect(GameController.PrefabController.IconBoosterSprites[(int)_chooseItem.PrizeId], _chooseItem.transform.position,GameController.ScreenManager.MainController.Home.ButtonPlay.transform.position);
            }
            else if((int)_chooseItem.PrizeId>= (int)PrizeId.BONUS_GEM1&& (int)_chooseItem.PrizeId < (int)PrizeId.ENERGY)
            {
                Preference.Instance.DataGame.PlayerProfile.Gem += _chooseItem.Value;
                GameController.DialogManager.StartGemEffect(_chooseItem.transform.position);
            }
            else if((int)_chooseItem.PrizeId >= (int)PrizeId.ENERGY)
            {
                Preference.Instance.DataGame.PlayerProfile.Energy += _chooseItem.Value;
                GameController.DialogManager.StartEnergyEffect(_chooseItem.transform.position);
            }
            else
            {
                Preference.Instance.DataGame.PlayerProfile.Coin += _chooseItem.Value;
                GameController.DialogManager.StartCoinEffect(_chooseItem.transform.position);
            }
            GameController.AnalyticsController.LogEvent("open_lucky_card");
        });
    }

    void ShowResult(int id)
    {
        GameController.AudioController.PlayOneShot("Audios/Effect/card");
        for (int i = 0; i < _dailyBonusItems.Length; i++)
        {
            // Every card is told the chosen id. The card whose Id matches becomes _chooseItem; if
            // none matches, _chooseItem keeps its previous value.
            _dailyBonusItems[i].OpenCard(id);
            if (id == _dailyBonusItems[i].Id)
            {
                _chooseItem = _dailyBonusItems[i];
            }
        }
        // Claim appears only after a card has been chosen.
        ButtonClaim.gameObject.SetActive(true);
        Text.text = TextData.COMEBACK_TOMORROW;
    }

    public override void Show()
    {
        base.Show();
        Text.text = TextData.CHOOSE_CARD;
        ButtonClaim.gameObject.SetActive(false);
        // The array is filled only by Start, so this guard skips the reset while it is still null.
        if (_dailyBonusItems != null)
        {
            for (int i = 0; i < _dailyBonusItems.Length; i++)
            {
                _dailyBonusItems[i].Reset();
            }
        }
        ImageAvatar.sprite = GameController.PrefabController.SpriteCharacters[Preference.Instance.DataGame.PlayerProfile.DefaultShip];
        // The daily flag is cleared as soon as the popup opens, before any card is picked.
        Preference.Instance.DataGame.IsDailyBonus = false;
    }
    public override void OnShowComplete()
    {
        base.OnShowComplete();
        // Each result value is used both as the card's PrizeId and as the IconPrize index, so
        // IconPrize must cover every value RandomNumbers returns.
        int[] result = DataManager.Instance.RandomNumbers(_dailyBonusItems.Length, (int)PrizeId.SIZE);
        for (int i = 0; i < _dailyBonusItems.Length; i++)
        {
            _dailyBonusItems[i].SetInfo((PrizeId)result[i], GameController.PrefabController.IconPrize[result[i]]);
        }
    }

    void StartStarEff()
    {
        // Ten stars start invisible (scale zero, alpha zero), and each spins a full turn every 8
        // seconds forever.
        for (int i = 0; i < 10; i++)
        {
            Image star = CreateImage(SpriteStar, transform);
            star.transform.localScale = Vector3.zero;
            star.color = new Color(1, 1, 1, 0);
            star.transform.DORotate(new Vector3(0, 0, 360), 8,RotateMode.FastBeyond360).SetLoops(-1);
            _StarEff(star);
        }
     
    }
    /// <summary>
    /// One star cycle: jump to a random point inside the popup's rect, then scale to 0.5–1 and fade
    /// to 0.6 over 0.5–1.5 s and yoyo back. When the fade finishes, the cycle restarts at a new
    /// point. For example, with an 800-wide rect, x falls in -400 to 400.
    /// </summary>
    void _StarEff(Image star)
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        star.transform.localPosition = new Vector2(UnityEngine.Random.Range(-rectTransform.rect.width / 2, rectTransform.rect.width / 2), UnityEngine.Random.Range(-rectTransform.rect.height / 2, rectTransform.rect.height / 2));
        float time = UnityEngine.Random.Range(0.5f, 1.5f);
        star.transform.DOScale(UnityEngine.Random.Range(0.5f, 1f), time).SetLoops(2,LoopType.Yoyo);
        star.DOFade(0.6f, time).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
            _StarEff(star);
        });
      
    }
}
