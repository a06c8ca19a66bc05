using System.Linq;
using GooglePlayBilling;
using UnityEngine;

namespace TordeRel.InAppStore
{
	/// <summary>
	/// Sells the store's products through Google Play billing. Paid orders are checked against the
	/// app's public key; consumables are consumed once delivered, non-consumables stay owned and are
	/// restored at every start.
	/// </summary>
	public class GoogleInAppStoreImplementation : MonoBehaviour, IInAppStoreImplementation
	{
		private const string GOOGLE_IMPLEMENTATION_ID = "Google";

		protected InAppStore _store;

		private string publicKey;

		private InAppStoreImplementationFeatures features = new InAppStoreImplementationFeatures
		{
			automaticallyRestoresTransactions = true,
			canRetrieveProductPrice = true,
			canRetrieveProductPriceCurrencyCode = true,
			canRetrieveProductNameAndDescription = true,
			canUpdateProductInfo = true,
			canFirePurchseFailedEvent = true,
		};

		/// <summary>
		/// The app's licence key from the Play console, needed to verify orders. Set before
		/// Initialize.
		/// </summary>
		public string GoogleBilling_PublicKey
		{
			set { publicKey = value; }
		}

		public string GetImplementationID()
		{
			return GOOGLE_IMPLEMENTATION_ID;
		}

		/// <summary>
		/// Reports initialize success, then the product infos, then delivers the orders the account
		/// still owns. Without a public key no order could be verified, so initializing fails.
		/// </summary>
		public void Initialize(InAppStore store)
		{
			_store = store;

			if (string.IsNullOrEmpty(publicKey))
			{
				if (InAppStore.OnInitialize_Failure != null)
				{
					InAppStore.OnInitialize_Failure("No Google Play billing public key set");
				}
				return;
			}

			PlayBilling.Connect();

			if (InAppStore.OnInitialize_Success != null)
			{
				InAppStore.OnInitialize_Success();
			}

			ReadProductInfos();
			InAppStore.OnProductInfoObtain_Success();

			DeliverOwnedOrders();
		}

		public void DeInitialize()
		{
			PlayBilling.Disconnect();
			_store = null;
		}

		public void Purchase(InAppStoreProduct product)
		{
			if (!PlayBilling.IsConnected)
			{
				InAppStore.FireProductPurchaseFailed(product, "Google Play billing is not connected");
				return;
			}

			// The payment sheet answers later, when the player closes it.
			PlayBilling.Buy(product.productID, (answer, order, error) =>
			{
				if (answer == PlayAnswer.Paid)
				{
					Deliver(product, order, false);
				}
				else
				{
					InAppStore.FireProductPurchaseFailed(product, error);
				}
			});
		}

		public void ShowGeneralTermsAndConditions()
		{
			Debug.LogWarning("Google Play billing has no general terms and conditions to show");
		}

		public void RestoreTransactions()
		{
			if (PlayBilling.IsConnected)
			{
				DeliverOwnedOrders();
			}
		}

		public void UpdateProductInfos()
		{
			if (!PlayBilling.IsConnected)
			{
				Debug.LogWarning("Can not update product infos: Google Play billing is not connected");
				return;
			}

			ReadProductInfos();
			if (InAppStore.OnProductInfoUpdate_Success != null)
			{
				InAppStore.OnProductInfoUpdate_Success();
			}
		}

		public InAppStoreImplementationFeatures GetSupportedFeatures()
		{
			return features;
		}

		/// <summary>
		/// Products Play does not list get no info.
		/// </summary>
		private void ReadProductInfos()
		{
			var playProducts = PlayBilling.FetchProducts(_store.products.Select(p => p.productID).ToArray());
			foreach (var product in _store.products)
			{
				var playProduct = playProducts.FirstOrDefault(p => p.Id == product.productID);
				if (playProduct == null)
				{
					Debug.LogWarning("Google Play does not list product " + product.productID);
					product.info = null;
					continue;
				}

				product.info = new InAppStoreProductInfo
				{
					title = playProduct.Title,
					description = playProduct.Description,
					currencySymbol = playProduct.CurrencySymbol,
					currencyCode = playProduct.CurrencyCode,
					formattedPrice = playProduct.FormattedPrice,
					price = playProduct.Price,
					netRevenue = _store.GetNetRevenue(playProduct.Price),
				};
			}
		}

		/// <summary>
		/// An owned non-consumable is a restored purchase. An owned consumable was paid but never
		/// delivered, so it is delivered as a new purchase.
		/// </summary>
		private void DeliverOwnedOrders()
		{
			foreach (var order in PlayBilling.FetchOwned())
			{
				var product = _store.products.FirstOrDefault(p => p.productID == order.ProductId);
				if (product == null)
				{
					Debug.LogWarning("Owned Google Play order " + order.OrderId + " is for unknown product " + order.ProductId);
					continue;
				}
				Deliver(product, order, !product.consumable);
			}
		}

		/// <summary>
		/// Purchase succeeded, then validation by signature. A consumable is consumed only once
		/// validated and delivered.
		/// </summary>
		private void Deliver(InAppStoreProduct product, PlayOrder order, bool restored)
		{
			var purchaseInfo = new InAppStorePurchaseInfo();
			purchaseInfo.token = order.Token;
			purchaseInfo.orderID = order.OrderId;
			purchaseInfo.receipt = order.SignedData;
			purchaseInfo.signature = order.Signature;
			purchaseInfo.restoredPurchase = restored;

			InAppStore.FireProductPurchaseSucceeded(product, purchaseInfo);

			if (!PlayBilling.Verify(publicKey, order.SignedData, order.Signature))
			{
				InAppStore.FireProductPurchaseValidationFailed(product, purchaseInfo);
				return;
			}

			InAppStore.FireProductPurchaseValidationSucceeded(product, purchaseInfo);
			if (product.consumable)
			{
				PlayBilling.Consume(order.Token);
			}
		}
	}
}
