/*
 * Ties the in-app store to the game's package configuration: product details from the store are
 * copied into the matching packages, and confirmed purchases are passed on through the
 * IAPPackagePurchased event. Store events are subscribed while enabled, and purchases the store
 * already reports as successful are replayed on enable. A failed or incomplete product info pass
 * sets failedToRetrieveValidProductInfos, which blocks new purchases and drops success callbacks.
 * isPurchasing and error are the state observers read, and each change to them is followed by
 * SetChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TordeRel;
using TordeRel.InAppStore;
using UnityEngine;

public class Purchaser : TordeRel.SingletonInitializationBehaviour<Purchaser>
{
	private Configuration configuration;

	public bool isPurchasing
	{
		get;
		private set;
	}

	public string error
	{
		get;
		private set;
	}

	private const string purchaseErrorMessage = "Purchase failed!";

	/// <summary>
	/// Starts false, so purchases are allowed until a product info pass or a retrieval failure sets
	/// it.
	/// </summary>
	private bool failedToRetrieveValidProductInfos;

	/// <summary>
	/// Set when the store already had product infos before this object woke, so they are applied
	/// once the configuration service arrives.
	/// </summary>
	private bool invokeOnProductInfosObtained;

	public delegate void IAPPackagePurchaseHandler(IAPPackageConfiguration iapPackageConfiguration, bool restorePurchase, int revenueInCents, string itemId, string receipt, string signature);

	public event IAPPackagePurchaseHandler IAPPackagePurchased;

	protected override IEnumerable AwakeEx()
	{
		if (InAppStore.wasProductInfoObtained)
		{
			this.invokeOnProductInfosObtained = true;
		}
		return InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.configuration, null, false, true));
	}

	protected override void OnEnableEx()
	{
		base.OnEnableEx();
		InAppStore.OnProductInfoObtain_Success += new Action(this.OnProductInfosObtained);
		InAppStore.OnProductInfoUpdate_Success += new Action(this.OnProductInfosObtained);
		InAppStore.OnProductInfoObtain_Failure += new Action<string>(this.OnProductInfoObtainFailure);
		InAppStore.OnProductPurchaseValidationSucceeded += new Action<InAppStoreProduct, InAppStorePurchaseInfo>(this.OnPurchaseSucceeded);
		InAppStore.OnProductPurchase_Failure += new Action<InAppStoreProduct, string>(this.OnPurchaseFailed);
		InAppStore.OnProductPurchaseValidationFailed += new Action<InAppStoreProduct, InAppStorePurchaseInfo>(this.OnPurchaseValidationFailed);
		// Covers infos that arrived before these handlers were subscribed.
		if (InAppStore.wasProductInfoObtained)
		{
			this.OnProductInfosObtained();
		}
		// Purchases the store already confirmed go through the success handler, which ignores them
		// while product infos are marked invalid.
		InAppStore.ProductAndPurchaseInfo[] allSuccessfulProductPurchases = InAppStore.GetAllSuccessfulProductPurchases();
		for (int i = 0; i < allSuccessfulProductPurchases.Length; i++)
		{
			InAppStore.ProductAndPurchaseInfo productAndPurchaseInfo = allSuccessfulProductPurchases[i];
			this.OnPurchaseSucceeded(productAndPurchaseInfo.product, productAndPurchaseInfo.info);
		}
	}

	protected override void OnDisableEx()
	{
		base.OnDisableEx();
		InAppStore.OnProductInfoObtain_Success -= new Action(this.OnProductInfosObtained);
		InAppStore.OnProductInfoUpdate_Success -= new Action(this.OnProductInfosObtained);
		InAppStore.OnProductInfoObtain_Failure -= new Action<string>(this.OnProductInfoObtainFailure);
		InAppStore.OnProductPurchaseValidationSucceeded -= new Action<InAppStoreProduct, InAppStorePurchaseInfo>(this.OnPurchaseSucceeded);
		InAppStore.OnProductPurchase_Failure -= new Action<InAppStoreProduct, string>(this.OnPurchaseFailed);
		InAppStore.OnProductPurchaseValidationFailed -= new Action<InAppStoreProduct, InAppStorePurchaseInfo>(this.OnPurchaseValidationFailed);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// Runs the deferred pass once, after the configuration service has changed.
		if (base.HasChanged(this.configuration) && this.invokeOnProductInfosObtained)
		{
			this.OnProductInfosObtained();
			this.invokeOnProductInfosObtained = false;
		}
	}

	private void OnProductInfoObtainFailure(string error)
	{
		Debug.Log("Failed to retrieve IAP product infos: " + error);
		this.failedToRetrieveValidProductInfos = true;
	}

	private void OnProductInfosObtained()
	{
		// Assumes failure until every coin package has been matched, so each early return below
		// leaves purchases blocked.
		this.failedToRetrieveValidProductInfos = true;
		InAppStoreProduct[] products = InAppStore.GetProducts();
		InAppStoreImplementationFeatures supportedFeatures = InAppStore.GetSupportedFeatures();
		if (products == null)
		{
			Debug.LogWarning("No IAPs retrieved");
			return;
		}
		int num = 0;
		IAPPackageConfiguration[] array = this.configuration.iAPPackageConfigurations.ToArray();
		for (int i = 0; i < products.Length; i++)
		{
			InAppStoreProduct product = products[i];
			if (product.info == null)
			{
				Debug.LogWarning("No valid info for IAP " + product.productID + " retrieved");
			}
			else
			{
				// One product with a missing price or currency aborts the whole pass, including
				// products not yet visited.
				if ((supportedFeatures.canRetrieveProductPrice && product.info.price <= 0.0) || (supportedFeatures.canRetrieveProductPriceCurrencyCode && string.IsNullOrEmpty(product.info.currencyCode)))
				{
					Debug.LogWarning("Invalid IAP retrieved: " + product.productID);
					return;
				}
				IAPPackageConfiguration iAPPackageConfiguration = (from p in array
				where p.id == product.productID
				select p).FirstOrDefault<IAPPackageConfiguration>();
				if (iAPPackageConfiguration != null)
				{
					// Store price data overwrites the configured cost only when the platform can
					// supply it.
					if (supportedFeatures.canRetrieveProductPrice)
					{
						iAPPackageConfiguration.cost.currencyCode = product.info.currencyCode;
						iAPPackageConfiguration.cost.formattedPrice = product.info.formattedPrice;
						iAPPackageConfiguration.cost.Value = product.info.price;
					}
					if (iAPPackageConfiguration.iapPackageType == IAPPackageConfiguration.IAPPackageType.COINS)
					{
						this.ProcessCoinPackage(product, supportedFeatures, iAPPackageConfiguration);
						// Counts products matched to a coin package; this is compared below with
						// the number of configured coin packages.
						num++;
					}
				}
			}
		}
		IEnumerable<IAPPackageConfiguration> enumerable = from x in array
		where x.iapPackageType == IAPPackageConfiguration.IAPPackageType.COINS
		select x;
		Debug.Log(enumerable.Aggregate("Coins assigned to coin packages:\n", (string accumulate, IAPPackageConfiguration c) => accumulate + "  " + c.id + " " + c.amount + "\n"));
		// For example, three coin packages but only two matching valid products give 2 against 3,
		// so purchases stay blocked.
		if (num == enumerable.Count<IAPPackageConfiguration>())
		{
			this.failedToRetrieveValidProductInfos = false;
			return;
		}
		Debug.LogWarning("Invalid IAP products retrieved");
	}

	private void ProcessCoinPackage(InAppStoreProduct product, InAppStoreImplementationFeatures features, IAPPackageConfiguration package)
	{
		// A positive amount from the store wins; otherwise the description is parsed, and a parse
		// result of 0 keeps the configured amount.
		if (features.canRetrieveVirtualCurrencyAmount && product.info.amount > 0)
		{
			package.amount = product.info.amount;
			return;
		}
		int num = this.TryToGetAmountFromProductInfo(product);
		if (num > 0)
		{
			package.amount = num;
		}
	}

	private int TryToGetAmountFromProductInfo(InAppStoreProduct product)
	{
		int result;
		if (Purchaser.TryToGetAmountFromString(product.info.description, out result))
		{
			return result;
		}
		// Only the description is parsed; the title appears just in this warning.
		Debug.LogWarning(string.Concat(new object[]
		{
			"Could not parse number of coins from info of product ",
			product.productID,
			" (",
			product.info.title,
			")."
		}));
		return 0;
	}

	internal static bool TryToGetAmountFromString(string txt, out int amount)
	{
		string text = string.Empty;
		// Drops a dot or comma that sits between two digits so grouped numbers stay whole: Pack of
		// 1,000 coins becomes Pack of 1000 coins. Neighbours past either end count as a space.
		for (int i = 0; i < txt.Length; i++)
		{
			char c = txt[i];
			char c2 = (i > 0) ? txt[i - 1] : ' ';
			char c3 = (i < txt.Length - 1) ? txt[i + 1] : ' ';
			if ((c != '.' && c != ',') || !char.IsDigit(c2) || !char.IsDigit(c3))
			{
				text += c;
			}
		}
		// Takes the first run of digits only, so 500 coins + 50 bonus gives 500. A number too
		// large for int fails TryParse and returns false with 0.
		Match match = Regex.Match(text, "(\\d+)", RegexOptions.IgnoreCase);
		if (match.Success && int.TryParse(match.Groups[1].Value, out amount))
		{
			return true;
		}
		amount = 0;
		return false;
	}

	public void Purchase(string productId)
	{
		// Only one purchase may run at a time; the flag is cleared by the success or failure
		// handlers.
		if (this.isPurchasing)
		{
			Debug.LogError("Can not purchase as other purchase is still in progress");
			return;
		}
		if (this.failedToRetrieveValidProductInfos)
		{
			Debug.LogWarning("Disallow purchase because no valid IAP infos were received");
			return;
		}
		this.isPurchasing = true;
		InAppStore.Purchase(productId);
		base.SetChanged();
	}

	private void OnPurchaseSucceeded(InAppStoreProduct product, InAppStorePurchaseInfo purchaseInfo)
	{
		// While infos are invalid the callback returns without raising the event or clearing
		// isPurchasing.
		if (this.failedToRetrieveValidProductInfos)
		{
			return;
		}
		Debug.Log("Purchase of " + product.productID + " succeeded.");
		int revenueInCents = 0;
		if (!purchaseInfo.restoredPurchase && product.info != null)
		{
			// Restored purchases report 0. Rounded to the cent, so 2.50 gives 250 and 0.29 gives 29.
			revenueInCents = (int)Math.Round(product.info.netRevenue * 100.0);
		}
		IAPPackageConfiguration iAPPackageConfiguration = (from p in this.configuration.iAPPackageConfigurations
		where p.id == product.productID
		select p).FirstOrDefault<IAPPackageConfiguration>();
		// The warning also fires when the package exists but nothing is subscribed to the event.
		if (iAPPackageConfiguration != null && this.IAPPackagePurchased != null)
		{
			this.IAPPackagePurchased(iAPPackageConfiguration, purchaseInfo.restoredPurchase, revenueInCents, product.productID, purchaseInfo.receipt, purchaseInfo.signature);
		}
		else
		{
			Debug.LogWarning("Could not find product with id " + product.productID.Quoted() + " to apply as coin package!");
		}
		// Cleared whether or not the event was raised.
		this.isPurchasing = false;
		base.SetChanged();
	}

	private static string GetPurchaseId(InAppStoreProduct product, string token)
	{
		if (string.IsNullOrEmpty(token))
		{
			return product.productID;
		}
		return token;
	}

	private void OnPurchaseValidationFailed(InAppStoreProduct product, InAppStorePurchaseInfo info)
	{
		// Validation failures are reported as ordinary purchase failures with a fixed reason.
		this.OnPurchaseFailed(product, "Validation failed");
	}

	private void OnPurchaseFailed(InAppStoreProduct product, string error)
	{
		// product may be null here.
		Debug.Log("Purchase of " + ((product != null) ? product.productID : null) + " failed: " + error);
		// Observers get a fixed message; the store's reason is only logged.
		this.error = "Purchase failed!";
		this.isPurchasing = false;
		base.SetChanged();
	}

	public void ConfirmErrorMessage()
	{
		if (this.error != null)
		{
			this.error = null;
		}
		// Observers are notified even when no error was set.
		base.SetChanged();
	}
}
