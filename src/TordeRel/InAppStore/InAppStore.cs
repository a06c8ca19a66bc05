using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TordeRel.InAppStore
{
	/// <summary>
	/// The game's door to the platform's in-app store. A subclass picks the implementation in
	/// _CreateImplementation; the implementation reports back through the static delegates and the
	/// static Fire methods, which listeners such as Purchaser use without holding the instance.
	/// </summary>
	public abstract class InAppStore : SingletonMonoBehaviour<InAppStore>
	{
		/// <summary>
		/// A validated purchase kept by the store, as GetAllSuccessfulProductPurchases hands it out.
		/// </summary>
		public class ProductAndPurchaseInfo
		{
			public InAppStoreProduct product;
			public InAppStorePurchaseInfo info;
		}

		// Delegates, not events: implementations null-check and invoke them directly.
		public static Action OnInitialize_Success;
		public static Action<string> OnInitialize_Failure;
		/// <summary>
		/// Invoked by implementations without a null check, so it always holds the store's own
		/// handler, which runs first and sets wasProductInfoObtained.
		/// </summary>
		public static Action OnProductInfoObtain_Success = ProductInfoObtained;
		public static Action<string> OnProductInfoObtain_Failure;
		public static Action OnProductInfoUpdate_Success;
		public static Action<InAppStoreProduct, InAppStorePurchaseInfo> OnProductPurchaseValidationSucceeded;
		public static Action<InAppStoreProduct, string> OnProductPurchase_Failure;
		public static Action<InAppStoreProduct, InAppStorePurchaseInfo> OnProductPurchaseValidationFailed;

		/// <summary>
		/// True from the first product info answer of the current implementation until DeInitialize.
		/// </summary>
		public static bool wasProductInfoObtained
		{
			get;
			private set;
		}

		/// <summary>
		/// Owned non-consumables, one entry per product, in order of first validation.
		/// </summary>
		private static readonly List<ProductAndPurchaseInfo> successfulProductPurchases = new List<ProductAndPurchaseInfo>();

		/// <summary>
		/// The products the game sells, set in the inspector. Ids match IAPPackageConfiguration.id;
		/// implementations fill in info and purchased.
		/// </summary>
		public InAppStoreProduct[] products = new InAppStoreProduct[0];

		/// <summary>
		/// Set in the inspector; the subclass then creates the disabled implementation.
		/// </summary>
		public bool disabled;

		protected IInAppStoreImplementation _implementation;

		/// <summary>
		/// Null until SetTaxSettings; without it net revenue equals the price.
		/// </summary>
		private TaxSettings taxSettings;

		/// <summary>
		/// Creates the implementation into _implementation and initializes it.
		/// </summary>
		protected abstract void _CreateImplementation();

		public void Initialize()
		{
			if (_implementation != null)
			{
				Debug.LogWarning("In-app store is already initialized with " + _implementation.GetImplementationID());
				return;
			}
			wasProductInfoObtained = false;
			_CreateImplementation();
		}

		/// <summary>
		/// Lets go of the implementation and forgets what it reported.
		/// </summary>
		public void DeInitialize()
		{
			if (_implementation == null)
			{
				return;
			}
			_implementation.DeInitialize();
			_implementation = null;
			wasProductInfoObtained = false;
			successfulProductPurchases.Clear();
		}

		/// <summary>
		/// A store destroyed with its scene (scene 0 loaded again) lets go of its implementation, so that the store of
		/// the new scene starts without the old one's product infos and purchases.
		/// </summary>
		protected virtual void OnDestroy()
		{
			DeInitialize();
		}

		public void UpdateProductInfos()
		{
			if (_implementation != null)
			{
				_implementation.UpdateProductInfos();
			}
		}

		public void SetTaxSettings(TaxSettings taxSettings)
		{
			this.taxSettings = taxSettings;
		}

		/// <summary>
		/// The price after tax, for an implementation filling InAppStoreProductInfo.netRevenue.
		/// </summary>
		public double GetNetRevenue(double price)
		{
			return taxSettings != null ? taxSettings.GetNetRevenue(price) : price;
		}

		/// <summary>
		/// Null when there is no store instance.
		/// </summary>
		public static InAppStoreProduct[] GetProducts()
		{
			return Instance != null ? Instance.products : null;
		}

		public static InAppStoreProduct GetProduct(string id)
		{
			var products = GetProducts();
			if (products == null)
			{
				return null;
			}
			return products.FirstOrDefault(p => p.productID == id);
		}

		/// <summary>
		/// Without an implementation nothing is supported.
		/// </summary>
		public static InAppStoreImplementationFeatures GetSupportedFeatures()
		{
			if (Instance == null || Instance._implementation == null)
			{
				return new InAppStoreImplementationFeatures();
			}
			return Instance._implementation.GetSupportedFeatures();
		}

		/// <summary>
		/// The owned non-consumables. Each info is a copy marked restoredPurchase: handing the
		/// purchase out again is a restore, not new revenue.
		/// </summary>
		public static ProductAndPurchaseInfo[] GetAllSuccessfulProductPurchases()
		{
			return successfulProductPurchases.ToArray();
		}

		/// <summary>
		/// Every call ends in a purchase callback, unless the implementation ignores a repeated
		/// purchase of an owned non-consumable. An unknown id or a missing implementation fails at
		/// once.
		/// </summary>
		public static void Purchase(string productId)
		{
			var product = GetProduct(productId);
			if (product == null)
			{
				FireProductPurchaseFailed(null, "Unknown product " + productId);
				return;
			}
			if (Instance._implementation == null)
			{
				FireProductPurchaseFailed(product, "In-app store is not initialized");
				return;
			}
			Instance._implementation.Purchase(product);
		}

		/// <summary>
		/// The store took the payment; validation comes next. A non-consumable counts as owned from
		/// here on.
		/// </summary>
		public static void FireProductPurchaseSucceeded(InAppStoreProduct product, InAppStorePurchaseInfo info)
		{
			Debug.Log("Purchase of " + product.productID + " paid" + (info.restoredPurchase ? " (restored)" : "") + ", awaiting validation.");
			if (!product.consumable)
			{
				product.purchased = true;
			}
		}

		/// <summary>
		/// Records an owned non-consumable (replacing an earlier record of the same product), then
		/// tells the listeners.
		/// </summary>
		public static void FireProductPurchaseValidationSucceeded(InAppStoreProduct product, InAppStorePurchaseInfo info)
		{
			if (!product.consumable)
			{
				successfulProductPurchases.RemoveAll(p => p.product.productID == product.productID);
				successfulProductPurchases.Add(new ProductAndPurchaseInfo
				{
					product = product,
					info = new InAppStorePurchaseInfo
					{
						token = info.token,
						orderID = info.orderID,
						receipt = info.receipt,
						signature = info.signature,
						restoredPurchase = true,
					},
				});
			}
			if (OnProductPurchaseValidationSucceeded != null)
			{
				OnProductPurchaseValidationSucceeded(product, info);
			}
		}

		/// <summary>
		/// The payment was not accepted, so a non-consumable is not owned after all.
		/// </summary>
		public static void FireProductPurchaseValidationFailed(InAppStoreProduct product, InAppStorePurchaseInfo info)
		{
			if (!product.consumable && !successfulProductPurchases.Any(p => p.product.productID == product.productID))
			{
				product.purchased = false;
			}
			if (OnProductPurchaseValidationFailed != null)
			{
				OnProductPurchaseValidationFailed(product, info);
			}
		}

		/// <summary>
		/// Product is null when the id was unknown.
		/// </summary>
		public static void FireProductPurchaseFailed(InAppStoreProduct product, string error)
		{
			if (OnProductPurchase_Failure != null)
			{
				OnProductPurchase_Failure(product, error);
			}
		}

		private static void ProductInfoObtained()
		{
			wasProductInfoObtained = true;
		}
	}
}
