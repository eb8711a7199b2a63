/*
 * Opens loot boxes of three kinds, chosen by the int given to Show: 0 and 1 use box counts stored
 * in the player profile, and 2 is paid in keys at 20 per box. The open button spends a box, keys
 * or a purchase, then Open restarts the _Open coroutine. That coroutine rolls each reward with
 * RandomBoxItem, credits it at once through ClaimItem and animates the chest releasing the items
 * one by one. SetNumBox writes the count back and decides which price badge and watch-ad button
 * are visible.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

/// <summary>
/// Manager dialog open box
/// </summary>
public class DialogOpenBox : Popup {

    public Image ImageChest;
    public Button ButtonOpen;
    public Button ButtonClose;
    public Sprite SpriteStar;
    public Text TextYouGot;
    public Text TextBoxName;
    public Text TextNumBox;
    public BoxItem[] BoxItems;
    public GameObject GoPayFree;
    public GameObject GoPayNormal;
    public GameObject GoPaySuper;
    public GameObject GoPayMega;
    public Button ButtonWatchAd;

    /// <summary>
    /// Each array holds one weight per BoxItemType index and is handed to DataManager.RandomId,
    /// whose result is cast straight to the type, so the array order must follow the enum order.
    /// The normal weights sum to 100 and the super weights to 90.
    /// </summary>
    private int[] _normalDropRate = new int[] { 10, 10, 10, 10, 5, 5, 25, 10, 0, 5, 5, 5 };
    private int[] _superDropRate = new int[] { 5, 5, 5, 5, 5, 5, 20, 5, 5, 10, 10, 10 };
    /// <summary>
    /// 0 is normal, 1 is super and 2 is the key box; GetNumBox, SetNumBox and RandomBoxItem treat
    /// any value other than 0 and 1 like 2.
    /// </summary>
    private int _typeBox;

    private int[] _megaDropRate = new int[] { 0, 0, 0, 0, 0, 0, 35, 20, 0, 15, 15, 15 };

    Tween _tween;

    /// <summary>
    /// Init open box dialog
    /// </summary>
    void Start () {

        StartStarEff ();

        ButtonClose.onClick.AddListener (() => {
            Hide ();

            // Checks the backing field first so InitInfo is called only when that dialog exists.
            if (DialogManager._dialogBox) {
                DialogManager.DialogBox.InitInfo ();
            }
        });

        ButtonOpen.onClick.AddListener (() => {

            // With a box in stock, the key box costs 20 keys, and SetNumBox(GetNumBox()) then only
            // refreshes the display from the new key total; the other kinds decrement their stored
            // count. With none in stock, the key box shows a toast, while normal and super boxes
            // go through GameController.Purchase with the arguments shown and open only when it
            // returns true.
            if (GetNumBox () >= 1) {
                if (_typeBox == 2) {
                    Preference.Instance.DataGame.PlayerProfile.NumKey -= 20;
                    SetNumBox (GetNumBox ());
                } else {
                    SetNumBox (GetNumBox () - 1);
                }
                Open ();
            } else if (_typeBox == 2) {
                DialogManager.Toast.Show (TextData.NOT_ENOUGH_KEY);
            } else if (_typeBox == 0) {
                if(BaseController.GameController.Purchase(true,10000)) {
                    Open();
                }
            } else if (_typeBox == 1) {
                if(BaseController.GameController.Purchase(false,200)) {
                    Open();
                }
            }

        });

        ButtonWatchAd.onClick.AddListener (() => {
            // A watched reward ad opens a box without changing any stored count.
            AdsController.ShowReward(() => {
                AnalyticsController.LogEvent("watchad_openchest");
                Open();
            });
        });
    }

    void StartStarEff () {

        for (int i = 0; i < 10; i++) {
            Image star = CreateImage (SpriteStar, this.transform);
            star.transform.localScale = Vector3.zero;
            star.color = new Color (1, 1, 1, 0);

            star.transform.DORotate (new Vector3 (0, 0, 360), 8, RotateMode.FastBeyond360).SetLoops (-1);

            _StarEff (star);
        }

    }

    void _StarEff (Image star) {
        RectTransform rectTransform = GetComponent<RectTransform> ();

        star.transform.localPosition = new Vector2 (Random.Range (-rectTransform.rect.width / 2, rectTransform.rect.width / 2), Random.Range (-rectTransform.rect.height / 2, rectTransform.rect.height / 2));

        float duration = Random.Range (0.5f, 1.5f);
        star.transform.DOScale (Random.Range (0.5f, 1f), duration).SetLoops (2, LoopType.Yoyo);
        star.DOFade (0.6f, duration).SetLoops (2, LoopType.Yoyo).OnComplete (() => {
            _StarEff (star);
        });
    }

    /// <summary>
    /// Reset dialog open box
    /// </summary>
    public void Reset () {

        // Hides every reward slot and the "you got" text so a new opening starts from an empty
        // row.
        for (int i = 0; i < BoxItems.Length; i++) {
            BoxItems[i].gameObject.SetActive (false);
        }
        TextYouGot.gameObject.SetActive (false);
    }

    /// <summary>
    /// Show dialog open box with box type 
    /// </summary>
    public void Show (int type) {
        base.Show ();

        Reset ();
        // _typeBox must be set before GetNumBox and SetNumBox because both branch on it; type also
        // indexes BoxsSprite and BOXS_NAME.
        _typeBox = type;
        ImageChest.sprite = PrefabController.BoxsSprite [type];
        TextBoxName.text = TextData.BOXS_NAME [type];
        SetNumBox (GetNumBox ());
    }

    /// <summary>
    /// Get Num available box
    /// </summary>
    public int GetNumBox () {
        if (_typeBox == 0)
            return Preference.Instance.DataGame.PlayerProfile.NumNormalBox;
        if (_typeBox == 1)
            return Preference.Instance.DataGame.PlayerProfile.NumSuperBox;

        // Key boxes are counted from keys with integer division, so 45 keys give 2 boxes.
        return Preference.Instance.DataGame.PlayerProfile.NumKey / 20;
    }

    /// <summary>
    /// Set Num box in inventory
    /// </summary>
    public void SetNumBox (int count) {
        // Everything is hidden first, then only the current kind's controls are shown again. For
        // normal boxes, the watch-ad button and normal price appear when count is 0; for super
        // boxes, only the super price does. For key boxes, the mega badge always shows and the
        // free badge never does. The count is stored back only for kinds 0 and 1, while key boxes
        // read their count from NumKey.
        ButtonWatchAd.gameObject.SetActive(false);
        GoPaySuper.gameObject.SetActive (false);
        GoPayNormal.gameObject.SetActive (false);
        GoPayMega.gameObject.SetActive (false);

        GoPayFree.gameObject.SetActive (count > 0);

        if (_typeBox == 0) {
            Preference.Instance.DataGame.PlayerProfile.NumNormalBox = count;
            ButtonWatchAd.gameObject.SetActive(count == 0);
            GoPayNormal.gameObject.SetActive (count == 0);

        } else if (_typeBox == 1) {
            Preference.Instance.DataGame.PlayerProfile.NumSuperBox = count;
            GoPaySuper.gameObject.SetActive (count == 0);
        } else {
            GoPayFree.gameObject.SetActive (false);
            GoPayMega.gameObject.SetActive (true);
        }

        TextNumBox.text = "x" + count;
        TextNumBox.gameObject.SetActive (count > 0);
    }
    /// <summary>
    /// Open box if you are able to open
    /// </summary>
    public void Open () {
        // StopAllCoroutines ends any _Open still running on this component, so a second opening
        // restarts the sequence instead of overlapping it.
        StopAllCoroutines ();
        StartCoroutine (_Open ());
    }

    /// <summary>
    /// Claim item after open box
    /// </summary>
    public void ClaimItem(BoxItemInfo boxItemInfo) {
        // The checks rely on the enum's order. Anything up to CLEAR_ENEMYTER indexes NumBoosters,
        // and the later ranges up to BONUS_COIN, BONUS_GEM, KEY and each pieces type each add to
        // one profile value. Types past POWERCORE_PIECES add nothing, and reordering the enum
        // changes which value a type credits. Pieces use boxItemInfo.Id, set by RandomBoxItem, as
        // the array index.
        if (boxItemInfo.BoxItemType <= DialogBox.BoxItemType.CLEAR_ENEMYTER) {
            Preference.Instance.DataGame.PlayerProfile.NumBoosters [(int)boxItemInfo.BoxItemType] += boxItemInfo.Amount;
            return;
        }
        if(boxItemInfo.BoxItemType <= DialogBox.BoxItemType.BONUS_COIN) {
            Preference.Instance.DataGame.PlayerProfile.Coin += boxItemInfo.Amount;	
            return;
	    }

        if(boxItemInfo.BoxItemType <= DialogBox.BoxItemType.BONUS_GEM) {
	        Preference.Instance.DataGame.PlayerProfile.Gem += boxItemInfo.Amount;
            return;
	    }

        if(boxItemInfo.BoxItemType <= DialogBox.BoxItemType.KEY) {
            Preference.Instance.DataGame.PlayerProfile.NumKey += boxItemInfo.Amount;
            return;
	    }

        if(boxItemInfo.BoxItemType <= DialogBox.BoxItemType.SHIP_PIECES) {
            Preference.Instance.DataGame.PlayerProfile.ShipParts[boxItemInfo.Id].Piece += boxItemInfo.Amount;
            return;
	    }

        if(boxItemInfo.BoxItemType <= DialogBox.BoxItemType.TINYSHIP_PIECES) {
            Preference.Instance.DataGame.PlayerProfile.TinyParts[boxItemInfo.Id].Piece += boxItemInfo.Amount;
            return;
	    }

        if(boxItemInfo.BoxItemType <= DialogBox.BoxItemType.POWERCORE_PIECES) {
            Preference.Instance.DataGame.PlayerProfile.PowerCoreParts[boxItemInfo.Id].Piece += boxItemInfo.Amount;
	    }
    }

    /// <summary>
    /// Open box with shaking effect
    /// </summary>
    IEnumerator _Open () {

        Reset ();

        // The buttons are hidden for the whole animation so the chest cannot be opened again or
        // closed mid-sequence.
        ButtonOpen.gameObject.SetActive (false);
        ButtonClose.gameObject.SetActive (false);
        ButtonWatchAd.gameObject.SetActive(false);

        // The chest squashes to 0.95x0.75 for 0.25 s, pops to 1.6 over 0.2 s, then settles at 1.3
        // over 0.1 s before the items come out.
        ImageChest.transform.DOScale (new Vector2 (.95f, .75f), 0.2f);
        yield return new WaitForSeconds (0.25f);
        ImageChest.transform.DOScale (1.6f, 0.2f).SetEase (Ease.OutQuart);
        yield return new WaitForSeconds (0.2f);
        ImageChest.transform.DOScale (1.3f, 0.1f);
        yield return new WaitForSeconds (0.1f);

        int numItem = 3;
        // Normal boxes give 3 items and every other kind gives 5, so BoxItems needs at least 5
        // entries.
        if (_typeBox > 0) numItem = 5;

        for (int i = 0; i < numItem; i++) {
            BoxItemInfo boxItemInfo = RandomBoxItem (_typeBox);
            BoxItems [i].SetInfo (boxItemInfo, boxItemInfo.IsHigh);
            BoxItems [i].gameObject.SetActive (true);
            BoxItems [i].ImageBackground.transform.localScale = new Vector2 (0f, 0f);
            // Each reward is credited as soon as it is rolled, so the profile already holds all
            // rewards before the first one is revealed.
            ClaimItem(boxItemInfo);
        }

        TextYouGot.gameObject.SetActive (true);
        // Open Box
        for (int i = 0; i < numItem; i++) {
            // itemIndex copies i for the OnComplete lambda; capturing i itself would see the
            // loop's later value by the time the tween finishes.
            int itemIndex = i;
            ImageChest.transform.DORotate (new  Vector3 (0f, 0f, -10f), 0.05f, RotateMode.Fast).OnComplete (() => {
                AudioController.PlayOneShot("Audios/Effect/card");
                BoxItems [itemIndex].ImageBackground.transform.DOScale (1f, 0.3f);
                // The card is placed at the chest's world position and then moves to its own local
                // origin in 0.3 s, so it appears to fly out of the chest.
                BoxItems [itemIndex].ImageBackground.transform.position = ImageChest.transform.position;
                BoxItems [itemIndex].ImageBackground.transform.DOLocalMove (Vector3.zero, 0.3f);

                ImageChest.transform.DORotate (new  Vector3 (0f, 0f, 10f), 0.1f, RotateMode.Fast).OnComplete (() => {
                    ImageChest.transform.DORotate (new  Vector3 (0f, 0f, 0f), 0.05f, RotateMode.Fast);
                });

                ImageChest.transform.DOScale (1.4f, 0.1f).SetLoops (2, LoopType.Yoyo);

            });
            // Reveals are 0.5 s apart, so 3 items take 1.5 s and 5 items take 2.5 s.
            yield return new WaitForSeconds (0.5f);
        }
        ImageChest.transform.DOScale (1f, 0.25f);
        yield return new WaitForSeconds (0.25f);

        ButtonOpen.gameObject.SetActive (true);
        ButtonClose.gameObject.SetActive (true);

        // The watch-ad button comes back only for normal boxes with none left.
        ButtonWatchAd.gameObject.SetActive(GetNumBox() == 0 && _typeBox == 0);
    }

    /// <summary>
    /// Random item when user open box
    /// </summary>
    public BoxItemInfo RandomBoxItem (int type) {
        BoxItemInfo boxItemInfo = new BoxItemInfo ();

        //Normal box
        if (type == 0) {
            
            // Amount defaults to 1 here, and only coin and gem rolls change it.
            boxItemInfo.BoxItemType = (DialogBox.BoxItemType)DataManager.Instance.RandomId (_normalDropRate);
            boxItemInfo.Amount = 1;
            if (boxItemInfo.BoxItemType == DialogBox.BoxItemType.BONUS_COIN) {
                // Four in five coin rolls give 1000 to 3000, since int Random.Range excludes the
                // upper bound, and the rest give 4000 to 10000; 8000 and up is flagged high.
                if (Random.Range (0, 5) < 4) {
                    boxItemInfo.Amount = Random.Range (1, 4) * 1000;
                } else {
                    boxItemInfo.Amount = Random.Range (4, 11) * 1000;
                }
                boxItemInfo.IsHigh = boxItemInfo.Amount >= 8000;
            } else if (boxItemInfo.BoxItemType == DialogBox.BoxItemType.BONUS_GEM) {
                // Random.Range(1, 2) always returns 1, so the common gem roll is 10. The rare roll
                // gives 20 to 50, with 40 and 50 flagged high.
                if (Random.Range (0, 5) < 4) {
                    boxItemInfo.Amount = Random.Range (1, 2) * 10;
                } else {
                    boxItemInfo.Amount = Random.Range (2, 6) * 10;
                }
                boxItemInfo.IsHigh = boxItemInfo.Amount >= 40;
            }
        } else if (type == 1) {
            boxItemInfo.BoxItemType = (DialogBox.BoxItemType)DataManager.Instance.RandomId (_superDropRate);

            boxItemInfo.Amount = 1;
            if (boxItemInfo.BoxItemType == DialogBox.BoxItemType.BONUS_COIN) {
                // Super coins run from 10000 to 100000 in steps of 1000 and are flagged high from
                // 80000; gems run from 50 to 300 in steps of 10 and are flagged high from 250.
                boxItemInfo.Amount = Random.Range (10, 101) * 1000;
                boxItemInfo.IsHigh = boxItemInfo.Amount >= 80000;
            } else if (boxItemInfo.BoxItemType == DialogBox.BoxItemType.BONUS_GEM) {
                boxItemInfo.Amount = Random.Range (5, 31) * 10;
                boxItemInfo.IsHigh = boxItemInfo.Amount >= 250;
            } else if (boxItemInfo.BoxItemType <= DialogBox.BoxItemType.HP) {
                boxItemInfo.Amount = 3;
            } else if (boxItemInfo.BoxItemType == DialogBox.BoxItemType.KEY) {
                boxItemInfo.Amount = 1;
                boxItemInfo.IsHigh = true;
            } else if (boxItemInfo.BoxItemType >= DialogBox.BoxItemType.SHIELD && boxItemInfo.BoxItemType <= DialogBox.BoxItemType.POWERCORE_PIECES) {
                // Types SHIELD up to POWERCORE_PIECES give 2 to 4, with 4 flagged high.
                boxItemInfo.Amount = Random.Range (2, 5);
                boxItemInfo.IsHigh = boxItemInfo.Amount >= 4;
            } else {
                boxItemInfo.Amount = 1;
            }
        } else {
            boxItemInfo.BoxItemType = (DialogBox.BoxItemType)DataManager.Instance.RandomId (_megaDropRate);

            // Key-box coins run from 100000 to 400000 and are flagged high from 300000; every type
            // other than coin and gem gives 20.
            if (boxItemInfo.BoxItemType == DialogBox.BoxItemType.BONUS_COIN) {
                boxItemInfo.Amount = Random.Range (100, 401) * 1000;
                boxItemInfo.IsHigh = boxItemInfo.Amount >= 300000;
            } else if (boxItemInfo.BoxItemType == DialogBox.BoxItemType.BONUS_GEM) {
                boxItemInfo.Amount = Random.Range (5, 31) * 10;
                boxItemInfo.IsHigh = boxItemInfo.Amount >= 250;
            } else {
                boxItemInfo.Amount = 20;
            }
        }

        // Only pieces types get an Id: ship and tiny ship pieces pick 0 to 5, and power core
        // pieces pick 0 to 3. ClaimItem uses this Id to index the matching profile array.
        if (boxItemInfo.BoxItemType == DialogBox.BoxItemType.SHIP_PIECES) {
            boxItemInfo.Id = Random.Range(0, 6);
        }
        if (boxItemInfo.BoxItemType == DialogBox.BoxItemType.TINYSHIP_PIECES) {
            boxItemInfo.Id = Random.Range(0, 6);
        }
        if (boxItemInfo.BoxItemType == DialogBox.BoxItemType.POWERCORE_PIECES) {
            boxItemInfo.Id = Random.Range(0, 4);
        }

        return boxItemInfo;
    }
}
