/*
 * A one-time sale offer that reuses the store button's price label but buys only while it is not
 * marked as purchased. SetPurchase records that flag and swaps the available view for the
 * purchased view.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProductItemSale : ProductItem
{
    public GameObject GoAvaiable;
    public GameObject GoPurchased;
    private bool _isPurchase;

    void Start()
    {
        Button.onClick.AddListener(() =>
        {
            if (!_isPurchase)
            {
                GameController.PurchaseController.BuyProduct(ProductId);
            }

        });
        SetPrice();
    }

    public void SetPurchase(bool isPurchase)
    {
        _isPurchase = isPurchase;
        GoPurchased.gameObject.SetActive(isPurchase);
        GoAvaiable.gameObject.SetActive(!isPurchase);
    }

    void Update()
    {

    }
}
