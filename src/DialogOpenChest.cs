/*
 * Runs a chest-opening reward dialog: each time it is shown it rolls a prize for every card, then
 * loops an idle wobble-and-hop animation on the closed chest. Pressing Open replaces that loop
 * with one sequence that lifts the chest three times and sends one card out per lift. When the
 * sequence ends, the Claim button appears, and Claim credits each card's prize to the player
 * profile. The shared _tween field lets either animation be killed before the other starts.
 * Twinkling background stars are created once in Start and keep relocating themselves for the
 * dialog's lifetime.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;

public class DialogOpenChest : Popup
{
    public UnityEngine.UI.Button ButtonOpen;
    public UnityEngine.UI.Button ButtonClaim;

    public UnityEngine.UI.Image ImageChest;
    public UnityEngine.UI.Image ImageChestOpen;
    /// <summary>
    /// The code expects exactly three cards: the open sequence uses indices 0 to 2, _cardPosition
    /// has three slots, and the energy override picks an index below 3.
    /// </summary>
    public DailyBonusItem[] Cards;

    public UnityEngine.Sprite SpriteStar;

    /// <summary>
    /// Holds whichever sequence is running, either the endless idle loop from Show or the open
    /// sequence, so it can be killed before the other starts.
    /// </summary>
    private DG.Tweening.Tween _tween;

    /// <summary>
    /// Resting local positions of the three cards, used as the targets the cards fly to from the
    /// chest.
    /// </summary>
    private Vector3[] _cardPosition = new Vector3[3];

    private void Start()
    {
        // Called once in Start, so the ten stars are made once and are not recreated on later
        // shows.
        StartStarEff();

        // Credits every card on Claim, choosing the profile field by where the card's PrizeId
        // falls in the PrizeId enum order.
        ButtonClaim.onClick.AddListener(() =>
        {
            Hide();
            GameController.AudioController.PlayOneShot("Audios/Effect/quest");
            GameController.ScreenManager.MainController.SelectStage.Open();
            for (int i = 0; i < Cards.Length; i++)
            {
                // Ids up to CLEAR_ENEMYTER are boosters: the id indexes NumBoosters and the
                // booster icon, and the icon flies to the select-stage Continue button.
                if ((int)Cards[i].PrizeId <= (int)DialogDailyBonus.PrizeId.CLEAR_ENEMYTER)
                {
                    Preference.Instance.DataGame.PlayerProfile.NumBoosters[(int)Cards[i].PrizeId] += Cards[i].Value;
                    GameController.DialogManager.StartItemEffect(GameController.PrefabController.IconBoosterSprites[(int)Cards[i].PrizeId], Cards[i].transform.position, GameController.ScreenManager.MainController.SelectStage.ButtonContinue.transform.position);

                }
                else if ((int)Cards[i].PrizeId >= (int)DialogDailyBonus.PrizeId.BONUS_GEM1 && (int)Cards[i].PrizeId < (int)DialogDailyBonus.PrizeId.ENERGY)
                {                    
                    // Gem ids run from BONUS_GEM1 up to, but not including, ENERGY.
                    GameController.DialogManager.StartGemEffect(Cards[i].transform.position);
                    Preference.Instance.DataGame.PlayerProfile.Gem += Cards[i].Value;
                }
                else if ((int)Cards[i].PrizeId >= (int)DialogDailyBonus.PrizeId.ENERGY)
                {                    
                    // ENERGY and every id above it add energy.
                    GameController.DialogManager.StartEnergyEffect(Cards[i].transform.position);
                    Preference.Instance.DataGame.PlayerProfile.Energy += Cards[i].Value;
                }
                else
                {
                    // Remaining ids, above CLEAR_ENEMYTER and below BONUS_GEM1, pay out coins.
                    GameController.DialogManager.StartCoinEffect(Cards[i].transform.position);
                    Preference.Instance.DataGame.PlayerProfile.Coin += Cards[i].Value;
                }               
                    
            }
           
        });

        ButtonOpen.onClick.AddListener(() =>
        {
            // Stops the idle loop from Show so its hop and the lift below do not both move the
            // chest's local Y.
            if(_tween != null)
            {
                _tween.Kill();
            }
            GameController.AudioController.PlayOneShot("Audios/Effect/lootbox");
            GameController.AnalyticsController.LogEvent("open_star_chest");
            ButtonOpen.gameObject.SetActive(false);
            // Each card takes a lift (0.25 s) plus a drop (0.15 s), with a 0.5 s pause between
            // cards, so the sequence lasts 3 × 0.4 + 2 × 0.5 = 2.2 s. Callbacks add no time.
            float timeDelayAnim = 0.5f;
            float timeMoveCard = 0.25f;
            float timeDown = 0.15f;
            _tween = DOTween.Sequence()
                .AppendCallback(() =>
                {
                    // These rotations run as separate tweens started from the callback, not as
                    // steps of the sequence: -10° over 0.1 s, then 10° over 0.2 s, then back to 0.
                    ImageChest.transform.DORotate(new Vector3(0, 0, -10), 0.1f).OnComplete(() =>
                    {
                        ImageChest.transform.DORotate(new Vector3(0, 0, 10), 0.2f).OnComplete(() =>
                        {
                            ImageChest.transform.DORotate(new Vector3(0, 0, 0), 0.1f);
                        });
                    });

                    // Two yoyo loops scale the chest up to 1.2 and back, taking 0.5 s in total.
                    ImageChest.transform.DOScale(1.2f, 0.25f).SetLoops(2, LoopType.Yoyo);
                })
                .Append(ImageChest.transform.DOLocalMoveY(100, timeMoveCard).OnComplete(() =>
                {
                    // Only the first lift swaps the closed chest for the open image. Later lifts
                    // move the hidden closed image, which still drives the timing.
                    ImageChest.enabled = false;
                    ImageChestOpen.gameObject.SetActive(true);

                    Cards[0].gameObject.SetActive(true);
                    // The card starts at zero scale at the chest's mouth, then grows and moves to
                    // its resting position over the same 0.25 s.
                    Cards[0].transform.localScale = new Vector2(0, 0);
                    Cards[0].transform.DOScale(1, timeMoveCard).OnComplete(() =>
                    {
                        // The card is revealed only after it reaches full size.
                        Cards[0].OpenCard(0);
                        GameController.AudioController.PlayOneShot("Audios/Effect/card");
                    });

                    Cards[0].transform.position = ImageChestOpen.transform.position;
                    Cards[0].transform.DOLocalMove(_cardPosition[0], timeMoveCard);
                }))
                .Append(ImageChest.transform.DOLocalMoveY(0, timeDown))
                .AppendInterval(timeDelayAnim)
                .AppendCallback(() =>
                {                   
                    ImageChest.transform.DORotate(new Vector3(0, 0, -10), 0.1f).OnComplete(() =>
                    {
                        ImageChest.transform.DORotate(new Vector3(0, 0, 10), 0.2f).OnComplete(() =>
                        {
                            ImageChest.transform.DORotate(new Vector3(0, 0, 0), 0.1f);
                        });
                    });

                    ImageChest.transform.DOScale(1.2f, 0.25f).SetLoops(2, LoopType.Yoyo);

                })
                .Append(ImageChest.transform.DOLocalMoveY(100, timeMoveCard).OnComplete(() =>
                {

                    Cards[1].gameObject.SetActive(true);
                    Cards[1].transform.localScale = new Vector2(0, 0);
                    Cards[1].transform.DOScale(1, timeMoveCard).OnComplete(() =>
                    {
                        Cards[1].OpenCard(1);
                        GameController.AudioController.PlayOneShot("Audios/Effect/card");
                    });

                    Cards[1].transform.position = ImageChestOpen.transform.position;
                    Cards[1].transform.DOLocalMove(_cardPosition[1], timeMoveCard);
                }))
                .Append(ImageChest.transform.DOLocalMoveY(0, timeDown))
                .AppendInterval(timeDelayAnim)
                .AppendCallback(() =>
                {                   
                    ImageChest.transform.DORotate(new Vector3(0, 0, -10), 0.1f).OnComplete(() =>
                    {
                        ImageChest.transform.DORotate(new Vector3(0, 0, 10), 0.2f).OnComplete(() =>
                        {
                            ImageChest.transform.DORotate(new Vector3(0, 0, 0), 0.1f);
                        });
                    });

                    ImageChest.transform.DOScale(1.2f, 0.25f).SetLoops(2, LoopType.Yoyo);
                })
                .Append(ImageChest.transform.DOLocalMoveY(100, timeMoveCard).OnComplete(() =>
                {

                    Cards[2].gameObject.SetActive(true);
                    Cards[2].transform.localScale = new Vector2(0, 0);
                    Cards[2].transform.DOScale(1, timeMoveCard).OnComplete(() =>
                    {
                        Cards[2].OpenCard(2);
                        GameController.AudioController.PlayOneShot("Audios/Effect/card");
                    });

                    Cards[2].transform.position = ImageChestOpen.transform.position;
                    Cards[2].transform.DOLocalMove(_cardPosition[2], timeMoveCard);
                }))
                .Append(ImageChest.transform.DOLocalMoveY(0, timeDown))
                .OnComplete(() =>
                {
                    // Claim appears only once the third card's drop has finished.
                    ButtonClaim.gameObject.SetActive(true);
                });
        });
    }
    
    public override void OnShowComplete()
    {
        base.OnShowComplete();
        // Reads the resting positions again after the show transition completes, overwriting those
        // stored in Show, so the open sequence uses these values.
        _cardPosition[0] = Cards[0].transform.localPosition;
        _cardPosition[1] = Cards[1].transform.localPosition;
        _cardPosition[2] = Cards[2].transform.localPosition;
    }

    public override void Show()
    {
        base.Show();

        ImageChest.enabled = true;
        ImageChestOpen.gameObject.SetActive(false);
        ButtonOpen.gameObject.SetActive(true);
        ButtonClaim.gameObject.SetActive(false);

        // One prize id per card, each drawn from the range bounded by PrizeId.SIZE.
        int[] numbers = DataManager.Instance.RandomNumbers(Cards.Length, (int)DialogDailyBonus.PrizeId.SIZE);

        // When the player has 5 energy or less and no card already holds energy, one card is
        // forced to ENERGY.
        if(Preference.Instance.DataGame.PlayerProfile.Energy <= 5)
        {
            bool has = false;
            for (int i = 0; i < numbers.Length; i++)
            {
                if(numbers[i] == (int)DialogDailyBonus.PrizeId.ENERGY)
                {
                    has = true;
                }
            }
            if (!has)
            {
                // The integer Random.Range excludes its upper bound, so this picks card 0, 1 or 2.
                numbers[Random.Range(0, 3)] = (int)DialogDailyBonus.PrizeId.ENERGY;
            }
        }

        for (int i = 0; i < Cards.Length; i++)
        {
            // The prize id also indexes IconPrize, so that array needs an entry for every id below
            // SIZE.
            Cards[i].SetInfo((DialogDailyBonus.PrizeId)numbers[i], GameController.PrefabController.IconPrize[numbers[i]]);
            _cardPosition[i] = Cards[i].transform.localPosition;
            // Cards start hidden and are only shown by the open sequence.
            Cards[i].gameObject.SetActive(false);
        }

        if (_tween != null)
        {
            _tween.Kill();
        }

        // Resets any tilt left by a wobble that was cut off, because killing the sequence does not
        // stop rotations started from its callbacks.
        ImageChest.transform.eulerAngles = new Vector3(0, 0, 0);
        // Idle cycle: wait 0.5 s, wobble, hop 30 units up in 0.25 s, bounce down in 0.25 s, wait
        // 0.5 s, then repeat without end (loops -1).
        _tween = DOTween.Sequence()
            .AppendInterval(0.5f)
            .AppendCallback(()=> { 
                ImageChest.transform.DORotate(new Vector3(0, 0, -10), 0.1f).OnComplete(() =>
                {
                    ImageChest.transform.DORotate(new Vector3(0, 0, 10), 0.2f).OnComplete(() =>
                    {
                        ImageChest.transform.DORotate(new Vector3(0, 0, 0), 0.1f);
                    });
                });

                ImageChest.transform.DOScaleX(1.05f, 0.25f).SetLoops(2, LoopType.Yoyo);
            })
            .Append(ImageChest.transform.DOLocalMoveY(30, 0.25f))
            .Append(ImageChest.transform.DOLocalMoveY(0, 0.25f).SetEase(Ease.OutBounce))
            .AppendInterval(0.5f)
            .SetLoops(-1);

    }

    private void StartStarEff()
    {
        // Each star starts invisible at zero scale and spins a full turn every 8 s forever.
        for (int i = 0; i < 10; i++)
        {
            Image star = CreateImage(SpriteStar, transform);
            star.transform.localScale = Vector3.zero;
            star.color = new Color(1, 1, 1, 0);

            star.transform.DORotate(new Vector3(0, 0, 360), 8, RotateMode.FastBeyond360).SetLoops(-1);
            _StarEff(star);

        }
    }

    private void _StarEff(Image star)
    {
        RectTransform rectTransform = GetComponent<RectTransform>();

        // Picks a random point within ±half the dialog rect's width and height.
        star.transform.localPosition = new Vector2(Random.Range(-rectTransform.rect.width / 2, rectTransform.rect.width / 2), Random.Range(-rectTransform.rect.height / 2, rectTransform.rect.height / 2));

        float timeDuration = Random.Range(0.5f, 1.5f);
        // Over a random 0.5 to 1.5 s, the star grows to a random scale between 0.5 and 1 and fades
        // in to 0.6 alpha, then reverses both.
        star.transform.DOScale(Random.Range(0.5f, 1f), timeDuration).SetLoops(2, LoopType.Yoyo);
        // After the fade-out, the star calls this method again to move to a new random spot, so
        // each star twinkles indefinitely.
        star.DOFade(0.6f, timeDuration).SetLoops(2, LoopType.Yoyo).OnComplete(()=> {
            _StarEff(star);
        });
    }
}
