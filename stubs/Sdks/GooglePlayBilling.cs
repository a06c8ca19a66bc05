// Stand-in for Google Play in-app billing on an Android phone: a small API of its own, answering products from its own table and every purchase, half a second after the payment sheet opens, as cancelled unless a test called PayNextPurchase().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace GooglePlayBilling
{
    public enum PlayAnswer { Paid, Cancelled, Failed }

    /// <summary>A product as the Play store lists it.</summary>
    public sealed class PlayProduct
    {
        public string Id;
        public string Title;
        public string Description;
        public double Price;
        public string CurrencyCode;
        public string CurrencySymbol;
        public string FormattedPrice;
    }

    /// <summary>A paid order. SignedData is signed by the store; the app checks it with Verify.</summary>
    public sealed class PlayOrder
    {
        public string ProductId;
        public string OrderId;
        public string Token;
        public string SignedData;
        public string Signature;
    }

    public static class PlayBilling
    {
        private static readonly PlayProduct[] table =
        {
            new PlayProduct { Id = "coins_100", Title = "100 Coins", Description = "A bag of 100 coins", Price = 1.99, CurrencyCode = "EUR", CurrencySymbol = "€", FormattedPrice = "1,99 €" },
            new PlayProduct { Id = "menergyboost", Title = "Max Energy Boost", Description = "Raises your maximum energy for good", Price = 2.99, CurrencyCode = "EUR", CurrencySymbol = "€", FormattedPrice = "2,99 €" },
            new PlayProduct { Id = "unlimited_checkpoints", Title = "Unlimited Checkpoints", Description = "Every checkpoint for free", Price = 3.99, CurrencyCode = "EUR", CurrencySymbol = "€", FormattedPrice = "3,99 €" },
        };

        /// <summary>Paid orders not consumed yet, as the phone's account holds them.</summary>
        private static readonly List<PlayOrder> owned = new List<PlayOrder>();

        private static bool payNext;
        private static int orderCount;

        /// <summary>Runs the answers of the payment sheet, as the billing client's listener does.</summary>
        private class CallbackRunner : MonoBehaviour { }

        private static CallbackRunner runner;

        public static bool IsConnected { get; private set; }

        public static void Connect() { IsConnected = true; }

        public static void Disconnect() { IsConnected = false; }

        /// <summary>The listed products among the ids; unknown ids are left out.</summary>
        public static PlayProduct[] FetchProducts(IEnumerable<string> ids)
        {
            return table.Where(p => ids.Contains(p.Id)).ToArray();
        }

        /// <summary>
        /// Shows the payment sheet; onDone gets the answer with the order when paid, else with the error. A product that
        /// can not be bought is refused at once; otherwise the stand-in's player closes the sheet half a second later,
        /// unpaid unless PayNextPurchase was called.
        /// </summary>
        public static void Buy(string productId, Action<PlayAnswer, PlayOrder, string> onDone)
        {
            if (!IsConnected) { onDone(PlayAnswer.Failed, null, "Billing service not connected"); return; }
            if (!table.Any(p => p.Id == productId)) { onDone(PlayAnswer.Failed, null, "Item unavailable"); return; }
            if (owned.Any(o => o.ProductId == productId)) { onDone(PlayAnswer.Failed, null, "Item already owned"); return; }

            if (runner == null)
            {
                var go = new GameObject("PlayBilling");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<CallbackRunner>();
            }
            Debug.Log("[PlayBilling] payment sheet shown for " + productId);
            runner.StartCoroutine(CloseSheetLater(productId, onDone));
        }

        private static IEnumerator CloseSheetLater(string productId, Action<PlayAnswer, PlayOrder, string> onDone)
        {
            yield return new WaitForSecondsRealtime(0.5f);
            if (!payNext)
            {
                Debug.Log("[PlayBilling] payment sheet for " + productId + " closed unpaid");
                onDone(PlayAnswer.Cancelled, null, "User cancelled");
                yield break;
            }

            payNext = false;
            orderCount++;
            var signedData = "{\"orderId\":\"GPA.STANDIN-" + orderCount + "\",\"productId\":\"" + productId + "\",\"purchaseToken\":\"token-" + orderCount + "\"}";
            var order = new PlayOrder
            {
                ProductId = productId,
                OrderId = "GPA.STANDIN-" + orderCount,
                Token = "token-" + orderCount,
                SignedData = signedData,
                Signature = Sign(signedData),
            };
            owned.Add(order);
            Debug.Log("[PlayBilling] " + productId + " paid, order " + order.OrderId);
            onDone(PlayAnswer.Paid, order, null);
        }

        /// <summary>Uses up a paid order, so its product can be bought again.</summary>
        public static void Consume(string token) { owned.RemoveAll(o => o.Token == token); }

        public static PlayOrder[] FetchOwned() { return owned.ToArray(); }

        /// <summary>Checks the store's signature with the app's public key; an empty key verifies nothing.</summary>
        public static bool Verify(string publicKey, string signedData, string signature)
        {
            return !string.IsNullOrEmpty(publicKey) && signedData != null && signature == Sign(signedData);
        }

        /// <summary>For tests: the next purchase is paid.</summary>
        public static void PayNextPurchase() { payNext = true; }

        private static string Sign(string data)
        {
            using (var sha = SHA256.Create())
                return System.Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(data)));
        }
    }
}
