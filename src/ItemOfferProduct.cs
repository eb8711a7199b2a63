/*
 * OfferInfo holds one shop offer, and ItemOfferProduct displays and sells it. SetOfferInfo must
 * run before a click, because the click handler reads the stored offer. Clicking an unbought offer
 * opens the confirm dialog. On confirmation the price goes to GameController.Purchase, and only a
 * true result marks the offer bought, adds Value to the profile counter for its type, plays a
 * reward effect and redraws the card.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OfferInfo
{
    public OfferType OfferType;
    public int Value;
    public int Id;
    public int Price;
    /// <summary>
    /// Set to true after a successful purchase. From then on clicks do nothing and the card shows
    /// its purchased marker.
    /// </summary>
    public bool IsPurchased;
}
public class ItemOfferProduct : BaseController
{
    public Text TextPrice;
    public Button Button;
    public Text TextOldPrice;
    public Text TextValue;
    public Image ImageIcon;
    public GameObject GoAvaiable;
    public GameObject GoPurchased;
    public Image GoPieces;
    public Sprite SpriteKey;
    public Text TextCurrentValue;

    private OfferInfo _offerInfo;
    void Start()
    {
        Button.onClick.AddListener(() =>
        {
            if (!_offerInfo.IsPurchased)
            {
                GameController.DialogManager.DialogConfirmPurchase.Show(_offerInfo, () =>
                 {
                     // Nothing is granted unless Purchase returns true. On false, the offer and
                     // the profile stay unchanged.
                     if (GameController.Purchase(false, _offerInfo.Price))
                     {
                         // The effect starts from the confirm dialog's icon position, read while
                         // that dialog is still available.
                         var worldPos = GameController.DialogManager.DialogConfirmPurchase.ImageIcon.transform.position;
                         _offerInfo.IsPurchased = true;
                         if (_offerInfo.OfferType == OfferType.AD)
                         {
                             // Ad offers add super boxes and open the box dialog.
                             Preference.Instance.DataGame.PlayerProfile.NumSuperBox += _offerInfo.Value;

                             GameController.DialogManager.DialogOpenBox.Show(1);
                         }
                         else if (_offerInfo.OfferType == OfferType.KEY)
                         {
                             Preference.Instance.DataGame.PlayerProfile.NumKey += _offerInfo.Value;

                             // Keys fly toward tab button 2, while every piece type flies toward
                             // tab button 1.
                             GameController.DialogManager.StartMoneyEffect(worldPos, ImageIcon.sprite, GameController.ScreenManager.MainController.TabOption.Buttons[2].transform.position, _offerInfo.Value);
                         }
                         else if (_offerInfo.OfferType == OfferType.SHIP_PIECES)
                         {
                             // Id indexes the matching parts list in the profile, and the same
                             // holds for tiny and core pieces below.
                             Preference.Instance.DataGame.PlayerProfile.ShipParts[_offerInfo.Id].Piece += _offerInfo.Value;

                             GameController.DialogManager.StartMoneyEffect(worldPos, GoPieces.sprite, GameController.ScreenManager.MainController.TabOption.Buttons[1].transform.position, _offerInfo.Value);
                         }
                         else if (_offerInfo.OfferType == OfferType.TINY_PIECES)
                         {
                             Preference.Instance.DataGame.PlayerProfile.TinyParts[_offerInfo.Id].Piece += _offerInfo.Value;

                             GameController.DialogManager.StartMoneyEffect(worldPos, GoPieces.sprite, GameController.ScreenManager.MainController.TabOption.Buttons[1].transform.position, _offerInfo.Value);
                         }
                         else if (_offerInfo.OfferType == OfferType.CORE_PIECES)
                         {
                             Preference.Instance.DataGame.PlayerProfile.PowerCoreParts[_offerInfo.Id].Piece += _offerInfo.Value;

                             GameController.DialogManager.StartMoneyEffect(worldPos, GoPieces.sprite, GameController.ScreenManager.MainController.TabOption.Buttons[1].transform.position, _offerInfo.Value);
                         }

                         // Redrawing with IsPurchased now true swaps the card to its purchased
                         // state and refreshes the shown counts.
                         SetOfferInfo(_offerInfo);

                     }

                 });

            }
        });
    }

    public void SetOfferInfo(OfferInfo offerInfo)
    {
        _offerInfo = offerInfo;
        // By default the current count is shown and the old price is hidden. The AD branch
        // reverses both.
        TextCurrentValue.gameObject.SetActive(true);
        TextOldPrice.gameObject.SetActive(false);

        if (offerInfo.OfferType == OfferType.AD)
        {
            // Ad offers show a fixed old price of 200 and box sprite 1, and no current count.
            TextOldPrice.text = 200 + "";
            GoPieces.gameObject.SetActive(false);
            TextCurrentValue.gameObject.SetActive(false);
            TextOldPrice.gameObject.SetActive(true);

            ImageIcon.sprite = GameController.PrefabController.BoxsSprite[1];
        }
        else if (offerInfo.OfferType == OfferType.KEY)
        {
            GoPieces.gameObject.SetActive(false);

            ImageIcon.sprite = SpriteKey;
            // Counts are shown against fixed targets of 20 keys or 40 pieces, so 12 ship pieces
            // reads "12/40".
            TextCurrentValue.text = Preference.Instance.DataGame.PlayerProfile.NumKey + "/" + 20;
        }
        else if (offerInfo.OfferType == OfferType.SHIP_PIECES)
        {
            GoPieces.gameObject.SetActive(true);

            ImageIcon.sprite = GameController.PrefabController.SpriteShipItem[offerInfo.Id];

            TextCurrentValue.text = Preference.Instance.DataGame.PlayerProfile.ShipParts[offerInfo.Id].Piece + "/" + 40;
        }
        else if (offerInfo.OfferType == OfferType.TINY_PIECES)
        {
            GoPieces.gameObject.SetActive(true);

            ImageIcon.sprite = GameController.PrefabController.SpriteTinyShipItem[offerInfo.Id];

            TextCurrentValue.text = Preference.Instance.DataGame.PlayerProfile.TinyParts[offerInfo.Id].Piece + "/" + 40;
        }
        else if (offerInfo.OfferType == OfferType.CORE_PIECES)
        {
            GoPieces.gameObject.SetActive(true);

            ImageIcon.sprite = GameController.PrefabController.PowerCore[offerInfo.Id];

            TextCurrentValue.text = Preference.Instance.DataGame.PlayerProfile.PowerCoreParts[offerInfo.Id].Piece + "/" + 40;
        }

        // The purchased and available groups are always opposite.
        GoPurchased.gameObject.SetActive(offerInfo.IsPurchased);
        GoAvaiable.gameObject.SetActive(!offerInfo.IsPurchased);
        TextPrice.text = offerInfo.Price + "";
        TextValue.text = "+" + offerInfo.Value;
    }


}
