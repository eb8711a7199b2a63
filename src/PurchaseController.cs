/*
 * Wraps Unity IAP: it registers the game's nine products, starts purchases and restores, and
 * passes completed purchases to GameController.PurchaseSuccess by product id. The store controller
 * and extension provider are static and set in OnInitialized. Every instance shares them, and
 * buying, pricing and restoring work only after initialization has called back.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseController : BaseController, IStoreListener
{
	#region Constant
	[HideInInspector]
	public static string
		ProductPremium = "spaceshoot.product.premium",
		OfferPackage = "spaceshoot.product.offer",
		StarterPackage = "spaceshoot.product.starter",
		PackageGem1 = "spaceshoot.package.gem.1",
		PackageGem2 = "spaceshoot.package.gem.2",
		PackageGem3 = "spaceshoot.package.gem.3",
		PackageGem4 = "spaceshoot.package.gem.4",
		PackageGem5 = "spaceshoot.package.gem.5",
		PackageGem6 = "spaceshoot.package.gem.6";
	#endregion
	/// <summary>
	/// Null until OnInitialized runs; IsInitialized checks both this field and the extension
	/// provider.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	private bool m_PurchaseInProgress;

	void Start()
	{
		
		// Skipped when an earlier instance has already completed initialization, because the
		// controller is static.
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}
    /// <summary>
    /// Returns the store's localized price, or an empty string when the lookup throws, for example
    /// before initialization.
    /// </summary>
    public string GetPrice(string product)
    {
        try
        {
            return m_StoreController.products.WithID(product).metadata.localizedPriceString;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
    public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}

		// Gem packs and the two offers are consumable and can be bought repeatedly; premium is
		// non-consumable and is owned once.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        //Pack Gem
        builder.AddProduct(PackageGem1, ProductType.Consumable);
        builder.AddProduct(PackageGem2, ProductType.Consumable);
        builder.AddProduct(PackageGem3, ProductType.Consumable);
        builder.AddProduct(PackageGem4, ProductType.Consumable);
        builder.AddProduct(PackageGem5, ProductType.Consumable);
        builder.AddProduct(PackageGem6, ProductType.Consumable);
        //Offers
        builder.AddProduct(OfferPackage, ProductType.Consumable);
        builder.AddProduct(StarterPackage, ProductType.Consumable);
        
        //Premium
		builder.AddProduct(ProductPremium, ProductType.NonConsumable);

        // Initialization is asynchronous; the result arrives in OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProduct(string productId)
	{
		if (IsInitialized())
		{
			Product product = m_StoreController.products.WithID(productId);
			// The product must exist in the catalog and be purchasable now; otherwise only a log
			// line is written.
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				// The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
				m_StoreController.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// Restoring runs only on iOS and macOS, through the Apple extension; restored purchases
		// come back through ProcessPurchase.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions((bool result) => {
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
    //IStore Listener
    public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	/// <summary>
	/// Compares the bought id with each known product and forwards it to
	/// GameController.PurchaseSuccess; an id that matches none of them is only marked complete.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (String.Equals(args.purchasedProduct.definition.id, PackageGem1, StringComparison.Ordinal))
		{
			GameController.PurchaseSuccess(PackageGem1);
		}
        if (String.Equals(args.purchasedProduct.definition.id, PackageGem2, StringComparison.Ordinal))
        {
            GameController.PurchaseSuccess(PackageGem2);
        }
        if (String.Equals(args.purchasedProduct.definition.id, PackageGem3, StringComparison.Ordinal))
        {
            GameController.PurchaseSuccess(PackageGem3);
        }
        if (String.Equals(args.purchasedProduct.definition.id, PackageGem4, StringComparison.Ordinal))
        {
            GameController.PurchaseSuccess(PackageGem4);
        }
        if (String.Equals(args.purchasedProduct.definition.id, PackageGem5, StringComparison.Ordinal))
        {
            GameController.PurchaseSuccess(PackageGem5);
        }
        if (String.Equals(args.purchasedProduct.definition.id, PackageGem6, StringComparison.Ordinal))
        {
            GameController.PurchaseSuccess(PackageGem6);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ProductPremium, StringComparison.Ordinal))
        {
            GameController.PurchaseSuccess(ProductPremium);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, OfferPackage, StringComparison.Ordinal))
        {
            GameController.PurchaseSuccess(OfferPackage);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, StarterPackage, StringComparison.Ordinal))
        {
            GameController.PurchaseSuccess(StarterPackage);
        }


        // Returning Complete tells the store the purchase is finished at once, so the store does
        // not deliver it again.
        return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

    /// <summary>
    /// Caching these makes IsInitialized true, which enables buying, pricing and restoring.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("OnInitialized: PASS");

		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
	}
}
