/*
 * Drives one store button. A click buys ProductId through the purchase controller, except for the
 * premium product, which opens the premium dialog instead. The price label shows the price string
 * the purchase controller returns and falls back to the Price field followed by USD.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductItem : BaseController
{
    public string ProductId;
    public int Value;
    public Text TextPrice;
    public Button Button;
    public int VipPoint;
    public float Price;
    public Text TextOldValue;
    public Text TextValue;
    public Image ImageIcon;
    public Text TextSale;
    public Text TextVipPoint;


    void Start()
    {
        Button.onClick.AddListener(() =>
        {
            if (!ProductId.Equals(PurchaseController.ProductPremium))
            {
                GameController.PurchaseController.BuyProduct(ProductId);
            }
            else
            {
                GameController.DialogManager.DialogPremium.Show();
            }
        });
        SetPrice();
    }

    public void SetPrice()
    {
        string price = GameController.PurchaseController.GetPrice(ProductId);
        // An empty string from GetPrice means no store price is available, so a Price of 1.99
        // would show as "1.99 USD".
        if (!price.Equals(string.Empty))
        {
            TextPrice.text = price;
        }
        else
        {
            TextPrice.text = Price + " USD";
        }
    }

    void Update()
    {

    }
}
