/*
 * Simulates an in-app store from CSV TextAssets. Initialize loads product rows, matches them to
 * the store's products by Title equal to productID, and raises the store's static initialization,
 * restore and product-info events. Purchases complete after a real-time delay through coroutines,
 * so the component must be active. Inspector flags can force failures, mark non-consumables as
 * already purchased, or add an SMS confirmation-code step. That step depends on the last failed
 * product, which Purchase, AsyncPurchase and the explicit interface methods share.
 */
using Debug = UnityEngine.Debug;

using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

using CsvHelper;

namespace TordeRel.InAppStore
{
	//This class serves as documentation for the expected API from a In App Store implementation class
	public class CsvDebugInAppStoreImplementation : MonoBehaviour, IInAppStoreImplementation, IInAppStoreImplementationWithSMS
	{
		protected InAppStore _store;

		[Tooltip("Csv files with the products containing Title, Price, Amount")]
		[SerializeField]
		private TextAsset[] csvProductFiles;

		[SerializeField]
		private string csvTitleName = "Title";

		[SerializeField]
		private string csvPriceName = "Price";

		[SerializeField]
		private string csvAmountName = "Amount";

		public bool failOnInitialize = false;
		public bool alwaysFailOnPurchase = false;
		public string askForConfirmationCodeForProductAtStart = null;
		public bool askForConfirmationCodeAfterFailedPurchase = false;
		public bool allNoneConsumablesAlreadyPurchased = false;

		/// <summary>
		/// Set by a failed purchase and cleared by Initialize and by each new Purchase. It is read
		/// when deciding which product needs a confirmation code.
		/// </summary>
		private InAppStoreProduct _productLastFailed = null;

		/// <summary>
		/// Each ReadProducts call appends to this list and nothing here clears it. Lookups take the
		/// earliest row with a matching Title.
		/// </summary>
		private List<InAppStoreProductInfo> productInfos = new List<InAppStoreProductInfo>();

		private InAppStoreImplementationFeatures features = new InAppStoreImplementationFeatures
		{
			automaticallyRestoresTransactions = true,
			canRetrieveProductPrice = true,
			canRetrieveProductNameAndDescription = true,
			canRetrieveVirtualCurrencyAmount = true,
			supportsSMSInterface = true,
			canFirePurchseFailedEvent = true,
		};

		private const string DEBUG_IMPLEMENTATION_ID = "Debug";

		/// <summary>
		/// Only this exact string is accepted by _ApplyConfirmationCode.
		/// </summary>
		private const string CORRECT_CODE = "123";

		/// <summary>
		/// Both delays are in real-time seconds, so they still elapse when Time.timeScale is zero.
		/// </summary>
		public float delayPurchase = 1;
		public float delayProductListReceived = 1;

		public string GetImplementationID()
		{
			return DEBUG_IMPLEMENTATION_ID;
		}

		public void Initialize(InAppStore store)
		{
			_store = store;
			_productLastFailed = null;

			ReadProducts();

			if (alwaysFailOnPurchase)
			{
				Debug.LogWarning("The debug in-app-store implementation will always fail on purchase.");
			}

			// The failure path returns before products are matched, so no product-info or success
			// event follows.
			if (failOnInitialize)
			{
				if (InAppStore.OnInitialize_Failure != null)
				{
					InAppStore.OnInitialize_Failure("Debug Initialize set to FAILURE");
				}

				return;
			}

			foreach (var product in _store.products)
			{
				product.purchased = false;
				// The CSV Title column must equal the store's productID. Unmatched products stay
				// unpurchased and keep no info.
				product.info = productInfos.FirstOrDefault(p => p.title == product.productID);
				if (product.info == null)
				{
					Debug.LogWarning("No product info for product " + product.productID + " loaded");
					continue;
				}

				// Simulates a restore: each matched non-consumable is marked purchased and
				// reported as both succeeded and validated, with restoredPurchase set.
				if (allNoneConsumablesAlreadyPurchased && !product.consumable)
				{
					product.purchased = true;

					var token = "debugToken:" + product.productID;

					var purchaseInfo = new InAppStorePurchaseInfo();
					purchaseInfo.token = token;
					purchaseInfo.orderID = "12345";
					purchaseInfo.restoredPurchase = true;

					InAppStore.FireProductPurchaseSucceeded(product, purchaseInfo);
					InAppStore.FireProductPurchaseValidationSucceeded(product, purchaseInfo);
				}
			}

			// Product-info success arrives only after the delay, so OnInitialize_Success below
			// fires before it.
			StartCoroutine(CallOnProductInfoObtain_SuccessDelayed());

			if (InAppStore.OnInitialize_Success != null)
			{
				InAppStore.OnInitialize_Success();
			}
		}

		private void ReadProducts()
		{
			try
			{
				// One try block covers all files. An exception in any file is logged, stops the
				// remaining files, and keeps the rows already added.
				foreach (var csvProductFile in csvProductFiles)
				{
					using (var stream = new MemoryStream(csvProductFile.bytes))
					using (var streamReader = new StreamReader(stream, Encoding.UTF8))
					using (var csvReader = new CsvReader(streamReader))
					{
						// The first record is taken as the header that names the Title, Price and
						// Amount columns. An empty file yields no rows.
						if (csvReader.Read()) csvReader.ReadHeader();
						while (csvReader.Read())
						{
							productInfos.Add(CreateProductInfo(csvReader));
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogError("Could not load products! Reason: " + ex);
			}
		}

		private InAppStoreProductInfo CreateProductInfo(CsvReader csvReader)
		{
			var productInfo = new InAppStoreProductInfo();

			csvReader.SafeTryGetField(csvTitleName, out productInfo.title);
			csvReader.SafeTryGetField(csvPriceName, out productInfo.price);
			// Amount is read with the plain TryGetField, unlike title and price.
			csvReader.TryGetField(csvAmountName, out productInfo.amount);

			productInfo.description = productInfo.title;
			productInfo.currencySymbol = "D";
			productInfo.currencyCode = "DEB";
			// No separator is inserted, so a price of 0.99 shows as D0.99.
			productInfo.formattedPrice = productInfo.currencySymbol + productInfo.price;
			productInfo.netRevenue = 0;
			return productInfo;
		}

		private IEnumerator CallOnProductInfoObtain_SuccessDelayed()
		{
			yield return new WaitForSecondsRealtime(delayProductListReceived);
			InAppStore.OnProductInfoObtain_Success();
			yield return null;
		}

		public void DeInitialize()
		{
		}

		public void Purchase(InAppStoreProduct product)
		{
			Debug.Log("Purchase: " + product.productID);
			_productLastFailed = null;

			// A non-consumable that is already owned is ignored and raises no event. Consumables
			// can be bought repeatedly.
			if (product.purchased && !product.consumable)
			{
				return;
			}

			StartCoroutine(AsyncPurchase(product));
		}

		private IEnumerator AsyncPurchase(InAppStoreProduct product)
		{
			yield return new WaitForSecondsRealtime(delayPurchase);

			var token = "debugreceiptstring";
			if (alwaysFailOnPurchase)
			{
				// Stored so the SMS confirmation flow can offer this product when
				// askForConfirmationCodeAfterFailedPurchase is set.
				_productLastFailed = product;
				InAppStore.FireProductPurchaseFailed(product, token);
			}
			else
			{
				// Success marks the product purchased, then raises the success and validation
				// events in that order, matching the restore path.
				product.purchased = true;
				var purchaseInfo = new InAppStorePurchaseInfo();
				purchaseInfo.token = token;
				purchaseInfo.orderID = "12345";
				purchaseInfo.restoredPurchase = false;

				InAppStore.FireProductPurchaseSucceeded(product, purchaseInfo);
				InAppStore.FireProductPurchaseValidationSucceeded(product, purchaseInfo);
			}
		}

		public void ShowGeneralTermsAndConditions()
		{
			if (features.supportsShowGeneralTermsAndConditions)
			{
				Application.OpenURL("http://en.wikipedia.org/wiki/GTC");
			}
		}

		public void RestoreTransactions()
		{
		}

		public void UpdateProductInfos()
		{
			if (features.canUpdateProductInfo)
			{
				if (InAppStore.OnProductInfoUpdate_Success != null)
				{
					InAppStore.OnProductInfoUpdate_Success();
				}
			}
		}

		public InAppStoreImplementationFeatures GetSupportedFeatures()
		{
			return features;
		}

		/// this functions belongs to the IInAppStoreImplementationWithSMS interface
		InAppStoreProduct IInAppStoreImplementationWithSMS.ShouldAskForConfirmationCode()
		{
			// Priority order: the last failed product if that option is enabled, then the product
			// whose ID is configured for start, otherwise no prompt.
			if (_productLastFailed != null && askForConfirmationCodeAfterFailedPurchase)
			{
				return _productLastFailed;
			}

			if (!string.IsNullOrEmpty(askForConfirmationCodeForProductAtStart))
			{
				return InAppStore.GetProduct(askForConfirmationCodeForProductAtStart);
			}

			return null;
		}

		private InAppStoreProduct _ApplyConfirmationCode(string code)
		{
			// A wrong code returns null without raising any event.
			if (code != CORRECT_CODE)
			{
				return null;
			}
			return ((IInAppStoreImplementationWithSMS)this).ShouldAskForConfirmationCode();
		}

		/// this functions belongs to the IInAppStoreImplementationWithSMS interface
		InAppStoreProduct IInAppStoreImplementationWithSMS.ApplyConfirmationCode(string code)
		{
			var product = _ApplyConfirmationCode(code);
			if (product != null)
			{
				// Confirmed purchases raise the same two events, but with no token or order ID
				// set.
				var info = new InAppStorePurchaseInfo();
				info.restoredPurchase = false;
				InAppStore.FireProductPurchaseSucceeded(product, info);
				InAppStore.FireProductPurchaseValidationSucceeded(product, info);
				return product;
			}
			return product;
		}
	}
}
