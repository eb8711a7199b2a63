/*
 * Offer confirmation popup. Show takes an OfferInfo and a callback and fills the icon,
 * description, price and value labels according to the offer type. OK runs the callback and then
 * hides, while Cancel only hides. For ship, sub ship and power core piece offers, the description
 * shows the owned piece count out of 40. That count is read from the matching profile list at the
 * offer's Id.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogConfirmPurchase : Popup
{
    public Button ButtonCancel;
    public Button ButtonOk;
    public Text TextDes;
    public Text TextValue;
    public Image GoPieces;
    public Sprite SpriteKey;
    public Image ImageIcon;

    OfferInfo _offerInfo;
    ScreenManager.CallBack _callBack;
    // Start is called before the first frame update
    void Start()
    {
        ButtonOk.onClick.AddListener(()=> {
            // Runs the callback stored by the latest Show before hiding.
            _callBack.Invoke();
            Hide();
        });
        ButtonCancel.onClick.AddListener(Hide);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void Show(OfferInfo offerInfo, ScreenManager.CallBack callBack)
    {
        base.Show();
        _offerInfo = offerInfo;
        _callBack = callBack;
        // Super box (AD) and key offers hide the pieces badge. Ship, sub ship and core piece offers
        // show it with current pieces out of 40.
        if (offerInfo.OfferType == OfferType.AD)
        {
            GoPieces.gameObject.SetActive(false);
            ImageIcon.sprite = GameController.PrefabController.BoxsSprite[1];
            TextDes.text = TextData.BOXS_NAME[1].ToUpper();
        }
        else if (offerInfo.OfferType == OfferType.KEY)
        {
            GoPieces.gameObject.SetActive(false);
            ImageIcon.sprite = SpriteKey;
            // Shows the current key count out of 20 inside a color tag, so 5 keys gives "5/20" in
            // orange. The whole string, tag included, then goes through ToUpper.
            TextDes.text = (TextData.BOXS_NAME[2]+ " KEY <color=#FF8700>" + Preference.Instance.DataGame.PlayerProfile.NumKey + "/" + 20 + "</color>").ToUpper();
        }
        else if (offerInfo.OfferType == OfferType.SHIP_PIECES)
        {
            GoPieces.gameObject.SetActive(true);
            // offerInfo.Id indexes both the sprite array and ShipParts, so it must be valid for
            // both; the two sub ship and core branches below follow the same rule.
            ImageIcon.sprite = GameController.PrefabController.SpriteShipItem[offerInfo.Id];
            TextDes.text = (TextData.SHIP_NAME[offerInfo.Id]+ " Ship PIECES <color=#FF8700>" + Preference.Instance.DataGame.PlayerProfile.ShipParts[offerInfo.Id].Piece + "/" + 40 + "</color>").ToUpper();
        }
        else if (offerInfo.OfferType == OfferType.TINY_PIECES)
        {
            GoPieces.gameObject.SetActive(true);
            ImageIcon.sprite = GameController.PrefabController.SpriteTinyShipItem[offerInfo.Id];
            TextDes.text = (TextData.TINY_NAME[offerInfo.Id] +" Sub Ship PIECES <color=#FF8700>"+ Preference.Instance.DataGame.PlayerProfile.TinyParts[offerInfo.Id].Piece + "/" + 40 + "</color>").ToUpper();
        }
        else if (offerInfo.OfferType == OfferType.CORE_PIECES)
        {
            GoPieces.gameObject.SetActive(true);
            ImageIcon.sprite = GameController.PrefabController.PowerCore[offerInfo.Id];
            TextDes.text = (TextData.POWERCORE_NAME[offerInfo.Id] + " PIECES <color=#FF8700>" + Preference.Instance.DataGame.PlayerProfile.PowerCoreParts[offerInfo.Id].Piece + "/" + 40 + "</color>").ToUpper();
        }
        // If OfferType matches none of the five branches, the badge, icon and description keep
        // their values from the previous Show, and only the price and value labels change.
        ButtonOk.GetComponentInChildren<Text>().text = offerInfo.Price+ string.Empty;
        // A Value of 5 shows "+5".
        TextValue.text = "+" + offerInfo.Value;
    }
}
