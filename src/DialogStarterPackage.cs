/*
 * Starter pack offer: Buy starts the store purchase. Show labels the button with the price
 * PurchaseController reports, or with a fixed text when that price is an empty string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogStarterPackage : Popup
{
	public Button ButtonBuy;

	public Button ButtonClose;

	private void Start()
	{
		ButtonClose.onClick.AddListener(Hide);
		ButtonBuy.onClick.AddListener(delegate
		{
			GameController.PurchaseController.BuyProduct(PurchaseController.StarterPackage);
		});
	}

	public override void Show()
	{
		base.Show();
		string price = GameController.PurchaseController.GetPrice(PurchaseController.StarterPackage);
		if (!price.Equals(string.Empty))
		{
			ButtonBuy.GetComponentInChildren<Text>().text = price;
		}
		else
		{
			ButtonBuy.GetComponentInChildren<Text>().text = "2.99 USD";
		}
	}

	private void Update()
	{
	}
}
