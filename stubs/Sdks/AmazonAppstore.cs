// Stand-in for the Amazon Appstore's in-app purchasing on an Android device: a small API of its own, answering items from its own table and every purchase as cancelled unless a test called PayNextPurchase().
using System.Collections.Generic;
using System.Linq;

namespace AmazonAppstore
{
    public enum AppstoreAnswer { Paid, Cancelled, Failed }

    /// <summary>An item as the Appstore lists it.</summary>
    public sealed class AppstoreItem
    {
        public string Sku;
        public string Title;
        public string Description;
        public double Price;
        public string CurrencyCode;
        public string CurrencySymbol;
        public string FormattedPrice;
    }

    /// <summary>Proof of a paid item, issued to the signed-in user.</summary>
    public sealed class AppstoreReceipt
    {
        public string Sku;
        public string ReceiptId;
        public string UserId;
    }

    public static class Appstore
    {
        private static readonly AppstoreItem[] table =
        {
            new AppstoreItem { Sku = "coins_100", Title = "100 Coins", Description = "100 coins for your adventure", Price = 1.99, CurrencyCode = "USD", CurrencySymbol = "$", FormattedPrice = "$1.99" },
            new AppstoreItem { Sku = "menergyboost", Title = "Max Energy Boost", Description = "More maximum energy, forever", Price = 2.99, CurrencyCode = "USD", CurrencySymbol = "$", FormattedPrice = "$2.99" },
            new AppstoreItem { Sku = "unlimited_checkpoints", Title = "Unlimited Checkpoints", Description = "Use every checkpoint for free", Price = 3.99, CurrencyCode = "USD", CurrencySymbol = "$", FormattedPrice = "$3.99" },
        };

        /// <summary>Receipts not fulfilled yet: bought entitlements and undelivered consumables.</summary>
        private static readonly List<AppstoreReceipt> receipts = new List<AppstoreReceipt>();

        private static bool payNext;
        private static int receiptCount;

        /// <summary>The Amazon user signed in on the device.</summary>
        public static string CurrentUserId { get { return "standin-amazon-user"; } }

        /// <summary>The listed items among the skus; unknown skus are left out.</summary>
        public static AppstoreItem[] LookUpItems(IEnumerable<string> skus)
        {
            return table.Where(i => skus.Contains(i.Sku)).ToArray();
        }

        /// <summary>Shows the purchase dialog. The stand-in's player closes it unpaid, unless PayNextPurchase was called.</summary>
        public static AppstoreAnswer Buy(string sku, out AppstoreReceipt receipt, out string error)
        {
            receipt = null;
            error = null;
            if (!table.Any(i => i.Sku == sku)) { error = "Invalid SKU"; return AppstoreAnswer.Failed; }
            if (receipts.Any(r => r.Sku == sku)) { error = "Already entitled"; return AppstoreAnswer.Failed; }
            if (!payNext) { error = "Purchase cancelled by the user"; return AppstoreAnswer.Cancelled; }

            payNext = false;
            receiptCount++;
            receipt = new AppstoreReceipt { Sku = sku, ReceiptId = "amzn-receipt-" + receiptCount, UserId = CurrentUserId };
            receipts.Add(receipt);
            return AppstoreAnswer.Paid;
        }

        /// <summary>Tells the Appstore a consumable was delivered; its receipt is done and the item can be bought again.</summary>
        public static void Fulfil(string receiptId) { receipts.RemoveAll(r => r.ReceiptId == receiptId); }

        /// <summary>The receipts of the signed-in user still open.</summary>
        public static AppstoreReceipt[] OpenReceipts() { return receipts.Where(r => r.UserId == CurrentUserId).ToArray(); }

        /// <summary>For tests: the next purchase is paid.</summary>
        public static void PayNextPurchase() { payNext = true; }
    }
}
