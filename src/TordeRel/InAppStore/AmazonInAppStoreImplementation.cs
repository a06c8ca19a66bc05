using System.Linq;
using AmazonAppstore;
using UnityEngine;

namespace TordeRel.InAppStore
{
	/// <summary>
	/// Sells the store's products through the Amazon Appstore. A receipt counts as valid when it was
	/// issued to the signed-in user; consumables are fulfilled once delivered, non-consumables stay
	/// entitled and are restored at every start.
	/// </summary>
	public class AmazonInAppStoreImplementation : MonoBehaviour, IInAppStoreImplementation
	{
		private const string AMAZON_IMPLEMENTATION_ID = "Amazon";

		protected InAppStore _store;

		private InAppStoreImplementationFeatures features = new InAppStoreImplementationFeatures
		{
			automaticallyRestoresTransactions = true,
			canRetrieveProductPrice = true,
			canRetrieveProductPriceCurrencyCode = true,
			canRetrieveProductNameAndDescription = true,
			canUpdateProductInfo = true,
			canFirePurchseFailedEvent = true,
		};

		public string GetImplementationID()
		{
			return AMAZON_IMPLEMENTATION_ID;
		}

		/// <summary>
		/// Reports initialize success, then the product infos, then delivers the open receipts.
		/// </summary>
		public void Initialize(InAppStore store)
		{
			_store = store;

			if (InAppStore.OnInitialize_Success != null)
			{
				InAppStore.OnInitialize_Success();
			}

			ReadProductInfos();
			InAppStore.OnProductInfoObtain_Success();

			DeliverOpenReceipts();
		}

		public void DeInitialize()
		{
			_store = null;
		}

		public void Purchase(InAppStoreProduct product)
		{
			if (_store == null)
			{
				InAppStore.FireProductPurchaseFailed(product, "Amazon in-app purchasing is not initialized");
				return;
			}

			AppstoreReceipt receipt;
			string error;
			if (Appstore.Buy(product.productID, out receipt, out error) == AppstoreAnswer.Paid)
			{
				Deliver(product, receipt, false);
			}
			else
			{
				InAppStore.FireProductPurchaseFailed(product, error);
			}
		}

		public void ShowGeneralTermsAndConditions()
		{
			Debug.LogWarning("The Amazon Appstore has no general terms and conditions to show");
		}

		public void RestoreTransactions()
		{
			if (_store != null)
			{
				DeliverOpenReceipts();
			}
		}

		public void UpdateProductInfos()
		{
			if (_store == null)
			{
				Debug.LogWarning("Can not update product infos: Amazon in-app purchasing is not initialized");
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
		/// Products the Appstore does not list get no info.
		/// </summary>
		private void ReadProductInfos()
		{
			var items = Appstore.LookUpItems(_store.products.Select(p => p.productID).ToArray());
			foreach (var product in _store.products)
			{
				var item = items.FirstOrDefault(i => i.Sku == product.productID);
				if (item == null)
				{
					Debug.LogWarning("The Amazon Appstore does not list product " + product.productID);
					product.info = null;
					continue;
				}

				product.info = new InAppStoreProductInfo
				{
					title = item.Title,
					description = item.Description,
					currencySymbol = item.CurrencySymbol,
					currencyCode = item.CurrencyCode,
					formattedPrice = item.FormattedPrice,
					price = item.Price,
					netRevenue = _store.GetNetRevenue(item.Price),
				};
			}
		}

		/// <summary>
		/// An open receipt of a non-consumable is a restored purchase. One of a consumable was paid
		/// but never delivered, so it is delivered as a new purchase.
		/// </summary>
		private void DeliverOpenReceipts()
		{
			foreach (var receipt in Appstore.OpenReceipts())
			{
				var product = _store.products.FirstOrDefault(p => p.productID == receipt.Sku);
				if (product == null)
				{
					Debug.LogWarning("Open Amazon receipt " + receipt.ReceiptId + " is for unknown product " + receipt.Sku);
					continue;
				}
				Deliver(product, receipt, !product.consumable);
			}
		}

		/// <summary>
		/// Purchase succeeded, then validation of the receipt's user. A consumable is fulfilled only
		/// once validated and delivered. Amazon receipts carry no signature.
		/// </summary>
		private void Deliver(InAppStoreProduct product, AppstoreReceipt receipt, bool restored)
		{
			var purchaseInfo = new InAppStorePurchaseInfo();
			purchaseInfo.token = receipt.ReceiptId;
			purchaseInfo.orderID = receipt.ReceiptId;
			purchaseInfo.receipt = receipt.ReceiptId;
			purchaseInfo.restoredPurchase = restored;

			InAppStore.FireProductPurchaseSucceeded(product, purchaseInfo);

			if (string.IsNullOrEmpty(receipt.ReceiptId) || receipt.UserId != Appstore.CurrentUserId)
			{
				InAppStore.FireProductPurchaseValidationFailed(product, purchaseInfo);
				return;
			}

			InAppStore.FireProductPurchaseValidationSucceeded(product, purchaseInfo);
			if (product.consumable)
			{
				Appstore.Fulfil(receipt.ReceiptId);
			}
		}
	}
}
