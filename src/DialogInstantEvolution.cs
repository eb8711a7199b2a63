/*
 * Shows a part side by side at its current rank and at the next rank, and sells an offer package
 * from the same dialog. Show stores the part, hides every preview, then turns on only the old/new
 * pair that matches the part's type and sets the piece icon from PrefabController. The purchase
 * button reads the stored part, so Show has to run before it is pressed. The button label comes
 * from PurchaseController's price for the offer package.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.Events;
/// <summary>
/// Manager Dialog Instant Evolution
/// </summary>
public class DialogInstantEvolution : Popup {

    public SkeletonGraphic PartOld;
    public SkeletonGraphic PartNew;
    public SkeletonGraphic PartTinyOld;
    public SkeletonGraphic PartTinyNew;
    public Image ImagePowerCoreOld; 
    public Image ImagePowerCoreNew;
    public Image ImageIconPiece;

    public Button ButtonBack;
    public Button ButtonPurchase;


    private UpgradeItem _upgradeItem;
    private Part _currentPart;

    /// <summary>
    /// Init dialog instant evolution
    /// </summary>
    void Start () {
	    ButtonBack.onClick.AddListener (Hide);
		

        ButtonPurchase.onClick.AddListener (() => {
            // CurrentOfferPart is set before BuyProduct so the part from the last Show call is on
            // record when the purchase starts; before any Show it is null.
            DataManager.Instance.CurrentOfferPart = _currentPart;
            PurchaseController.BuyProduct (PurchaseController.OfferPackage);
        });
    }

    /// <summary>
    /// show part before and after evolution
    /// </summary>
    public void Show (Part part, UpgradeItem upgradeItem = null) {
        base.Show ();

        _currentPart = part;

        _upgradeItem = upgradeItem;

        // All six previews are switched off first because the dialog is reused for different part
        // types and only one pair should stay visible. A type outside the three checked leaves
        // every preview hidden, and ImageIconPiece keeps its previous sprite.
        PartOld.gameObject.SetActive (false);
        PartNew.gameObject.SetActive (false);
        PartTinyOld.gameObject.SetActive (false);
        PartTinyNew.gameObject.SetActive (false);
        ImagePowerCoreOld.gameObject.SetActive (false);
        ImagePowerCoreNew.gameObject.SetActive (false);

        if (part.Type == (int)PartType.MAIN) {
            PartOld.gameObject.SetActive (true);
            PartNew.gameObject.SetActive (true);

            ImageIconPiece.sprite = PrefabController.SpriteShipItem[part.Id];

            SetSkeletonDataAsset (PartOld, PrefabController.ShipsConstructAsset[part.Id]);
            SetSkeletonDataAsset (PartNew, PrefabController.ShipsConstructAsset[part.Id]);
            // For main parts both skins come from the profile's ShipParts entry for part.Id, not
            // from the passed part. The new side asks for the skin at part.Rank + 1, so a rank 2
            // part previews rank 3.
            SetSkeletionSkin (PartOld, Preference.Instance.DataGame.PlayerProfile.ShipParts[part.Id].NameSkin);
            SetSkeletionSkin (PartNew, Preference.Instance.DataGame.PlayerProfile.ShipParts[part.Id].GetNameSkin (part.Rank + 1));
        }

        if (part.Type == (int)PartType.SUB) {
            PartTinyOld.gameObject.SetActive (true);
            PartTinyNew.gameObject.SetActive (true);

            SetSkeletionSkin (PartTinyOld, part.NameSkin);
            SetSkeletionSkin (PartTinyNew, part.GetNameSkin (part.Rank + 1));

            ImageIconPiece.sprite = PrefabController.SpriteTinyShipItem[part.Id];
        }

        if (part.Type == (int)PartType.COREPOWER) {
            ImagePowerCoreOld.gameObject.SetActive (true);
            ImagePowerCoreNew.gameObject.SetActive (true);

            ImagePowerCoreOld.sprite = PrefabController.GetPowerCoreSprite (part.Rank, part.Id);
            ImagePowerCoreNew.sprite = PrefabController.GetPowerCoreSprite (part.Rank + 1, part.Id);

            ImageIconPiece.sprite = PrefabController.PowerCore[part.Id];
        }

        string priceOffer = PurchaseController.GetPrice (PurchaseController.OfferPackage);

        // An empty price string falls back to the fixed label below.
        if (priceOffer != string.Empty) {
            ButtonPurchase.GetComponentInChildren<Text> ().text = priceOffer;
        } else {
            ButtonPurchase.GetComponentInChildren<Text>().text = "4.99 USD";
        }

    }
}
