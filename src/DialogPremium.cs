/*
 * Premium offer popup: Buy asks the purchase controller for the premium product, and Show fills in
 * the store's price.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class DialogPremium : Popup
{
    public UnityEngine.UI.Button ButtonClose;
    public UnityEngine.UI.Button ButtonBuy;

    public Text TextPrice;
    void Start()
    {
        ButtonClose.onClick.AddListener(Hide);
        ButtonBuy.onClick.AddListener(()=> { GameController.PurchaseController.BuyProduct(PurchaseController.ProductPremium); });
    }

    public override void Show()
    {
        base.Show();
        string price = GameController.PurchaseController.GetPrice(PurchaseController.ProductPremium);
        // When the store returns an empty price, a fixed "4.99 USD" label is shown instead.
        if (!price.Equals(string.Empty))
        {
            TextPrice.text = price;
        }
        else
        {
            TextPrice.text = "4.99 USD";
        }
    }
}
