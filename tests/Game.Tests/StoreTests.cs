/*
 * Exercises in-app purchasing at two levels. The game shop and Purchaser run against the Play
 * billing layer, whose next purchase fails unless PayNextPurchase is called. InAppStore runs over
 * the CSV debug implementation in a scene built by LoadDebugStore. Billing ownership and
 * InAppStore's static events outlive a test, so finally blocks consume owned orders, unsubscribe
 * the handlers and quit the player.
 */
using System;
using System.Linq;
using System.Text;
using GooglePlayBilling;
using TordeRel.InAppStore;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>The screens printed so far, in order.</summary>
    private string[] Screens { get { return Output.Split("== MainMenu").Skip(1).ToArray(); } }

    [Fact]
    public void TheCoinsShopListsThePackagesAndEachUnpaidPurchaseEndsInTheErrorWindowWithoutGrants()
    {
        // Nothing is paid, so each of the three purchases ends in the error window. Screens 0 to 3
        // are the shop, the in-progress window, the error window and the menu after confirming.
        Play("wait 1", "click CloseStoryButton", "click BuyKeysButton", "screen", "click BuyIAPPackageButton_coins_100", "screen", "wait 1", "screen",
            "click PurchaserConfirmErrorMessageButton", "screen",
            "click BuyKeysButton", "click BuyIAPPackageButton_menergyboost", "wait 1", "click PurchaserConfirmErrorMessageButton",
            "click BuyKeysButton", "click BuyIAPPackageButton_unlimited_checkpoints", "wait 1", "click PurchaserConfirmErrorMessageButton");

        var screens = Screens;
        Assert.Contains("Windows=CoinsShop", screens[0]);
        Assert.Contains("IAPPackageAmountText: \"100\"", screens[0]);
        Assert.Contains("IAPPackageCostText: \"1,99 €\"", screens[0]);
        Assert.Contains("IAPPackageCostText: \"2,99 €\"", screens[0]);
        Assert.Contains("IAPPackageCostText: \"3,99 €\"", screens[0]);
        Assert.Contains("MaxEnergyBonusShopPackageAmountText: \"+30 MAX\"", screens[0]);
        Assert.Contains("Windows=PurchaseInProgressWindow", screens[1]);
        Assert.Contains("Windows=PurchaseErrorWindow", screens[2]);
        Assert.Contains("PurchaserConfirmErrorMessageButton [button]", screens[2]);
        Assert.Contains("Windows=,", screens[3]);
        // Failed purchases grant nothing, so premium stays at its starting 10.
        Assert.Contains("CurPremiumText: \"10\"", screens[3]);
        Assert.Contains("Purchase of coins_100 failed: User cancelled", Output);
        Assert.Contains("Purchase of menergyboost failed: User cancelled", Output);
        Assert.Contains("Purchase of unlimited_checkpoints failed: User cancelled", Output);
        Assert.False(EnergyManager.instance.IsMaxEnergyBonusShopPackageBought());
        Assert.False(Profile.instance.unlimitedCheckpointsShopPackageBought);
        Assert.DoesNotContain("[GameAnalytics] purchase", Output);
    }

    /// <summary>Pays the product's next purchase at the billing stand-in and buys it, as the shop's button does.</summary>
    private static void BuyPaid(string productId)
    {
        // Paying must come before the purchase, because it applies only to the next one.
        PlayBilling.PayNextPurchase();
        Purchaser.instance.Purchase(productId);
        // One second lets the billing flow finish and the grant be applied.
        Player.Run(1f);
    }

    [Fact]
    public void APaidPurchaseGrantsCoinsTheEnergyBoostOnceAndUnlimitedCheckpoints()
    {
        try
        {
            Launch();
            Player.Run(1f);

            BuyPaid("coins_100");
            // The starting 10 plus the 100 bought.
            Assert.Equal(110, PremiumProfile.instance.premium1);
            Assert.Contains("[GameAnalytics] purchase CoinPackage/coins_100 for 167 EUR cents in Shop, receipt {", Output);
            Assert.Contains("[GameAnalytics] event BuyPremium1First {ShopEnteredFromWhere=Map, HighestSucceededLevel=0, TotalNumberOfTrophy4=0}", Output);

            int maximum = EnergyManager.instance.maximumEnergy;
            BuyPaid("menergyboost");
            Assert.Equal(maximum + 30, EnergyManager.instance.maximumEnergy);
            Assert.Equal(60, EnergyManager.instance.energy);

            BuyPaid("unlimited_checkpoints");
            Assert.True(Profile.instance.unlimitedCheckpointsShopPackageBought);
            Assert.False(Purchaser.instance.isPurchasing);

            // The account still owns both upgrades: the next start restores them, without new energy.
            EnergyManager.instance.UseEnergy(10, false, GameTracker.ResourceLocation.LevelStart);
            // After using 10 energy, the restart restores both owned upgrades. The energy stays at
            // 50 instead of being refilled, and the consumed coins are not granted again.
            Restart();
            Player.Run(1f);
            Assert.Equal(maximum + 30, EnergyManager.instance.maximumEnergy);
            Assert.Equal(50, EnergyManager.instance.energy);
            Assert.True(Profile.instance.unlimitedCheckpointsShopPackageBought);
            Assert.Equal(110, PremiumProfile.instance.premium1);
        }
        finally
        {
            Player.Quit();
            // Owned products would otherwise stay on the billing side and be restored in later
            // tests.
            foreach (var order in PlayBilling.FetchOwned()) PlayBilling.Consume(order.Token);
        }
    }

    [Fact]
    public void ThePurchaserBuysOneAtATimeAndOnlyWithValidProductInfos()
    {
        try
        {
            Launch();
            Player.Run(1f);

            Purchaser.instance.Purchase("coins_100");
            // The second call comes while the first is still in progress, so it is refused and
            // only one payment sheet appears.
            Purchaser.instance.Purchase("menergyboost");
            Assert.Contains("Can not purchase as other purchase is still in progress", Output);
            Player.Run(1f);
            Assert.Single(Output.Split('\n'), l => l.Contains("[PlayBilling] payment sheet shown"));
            // The first purchase was not paid, so it fails.
            Assert.Equal("Purchase failed!", Purchaser.instance.error);

            // Play no longer lists the coin package: no purchase is let through, whatever the product.
            InAppStore.Instance.products = InAppStore.Instance.products.Where(p => p.productID != "coins_100").ToArray();
            InAppStore.Instance.UpdateProductInfos();
            Purchaser.instance.Purchase("menergyboost");
            Assert.Contains("Disallow purchase because no valid IAP infos were received", Output);
            Assert.False(Purchaser.instance.isPurchasing);
            Assert.Single(Output.Split('\n'), l => l.Contains("[PlayBilling] payment sheet shown"));
        }
        finally
        {
            Player.Quit();
        }
    }

    /// <summary>
    /// Set by LoadDebugStore so the test can reach the implementation's confirmation-code
    /// interface.
    /// </summary>
    private CsvDebugInAppStoreImplementation debugStore;
    /// <summary>
    /// Appended to by the two handlers, giving the order of validations and failures.
    /// </summary>
    private string events = "";

    private void Record(InAppStoreProduct product, InAppStorePurchaseInfo info) { events += "validated " + product.productID + (info.restoredPurchase ? " (restored)" : "") + "; "; }
    private void RecordFailure(InAppStoreProduct product, string error) { events += "failed " + product.productID + "; "; }

    /// <summary>A scene with only the debug store, selling coins and the energy boost from a table made here.</summary>
    private void LoadDebugStore(Action<CsvDebugInAppStoreImplementation> configure)
    {
        Load(() =>
        {
            var store = Scenes.Add<GameInAppStore>("GameInAppStore");
            store.useDebugImplementation = true;
            store.products = new[] { new InAppStoreProduct { productID = "coins_100", consumable = true }, new InAppStoreProduct { productID = "menergyboost" } };
            debugStore = store.gameObject.AddComponent<CsvDebugInAppStoreImplementation>();
            // Each row gives a product's price and amount, which become its product info.
            Scenes.Serialize(debugStore, "csvProductFiles", new TextAsset(Encoding.UTF8.GetBytes("Title,Price,Amount\ncoins_100,0.99,120\nmenergyboost,2.49,0\n")));
            configure(debugStore);
        });
        // The wait lets the product infos and the restore of owned products complete.
        Player.Run(1.5f);
    }

    [Fact]
    public void TheDebugStoreFailsOnPurchaseTakesTheConfirmationCodeAndRestoresOwnedUpgrades()
    {
        InAppStore.OnProductPurchaseValidationSucceeded += Record;
        InAppStore.OnProductPurchase_Failure += RecordFailure;
        try
        {
            LoadDebugStore(store =>
            {
                store.alwaysFailOnPurchase = true;
                store.askForConfirmationCodeAfterFailedPurchase = true;
                // With this flag, the non-consumable energy boost is reported as a restored
                // purchase at start.
                store.allNoneConsumablesAlreadyPurchased = true;
            });
            Assert.True(InAppStore.wasProductInfoObtained);
            Assert.Equal("D0.99", InAppStore.GetProduct("coins_100").info.formattedPrice);
            Assert.Equal(120, InAppStore.GetProduct("coins_100").info.amount);
            Assert.Equal("validated menergyboost (restored); ", events);
            Assert.Equal("menergyboost", InAppStore.GetAllSuccessfulProductPurchases().Single().product.productID);

            InAppStore.Purchase("menergyboost");
            InAppStore.Purchase("coins_100");
            Player.Run(1.5f);
            // Only the coins purchase adds an event, a failure, because every purchase fails.
            Assert.Equal("validated menergyboost (restored); failed coins_100; ", events);

            var sms = (IInAppStoreImplementationWithSMS)debugStore;
            Assert.Equal("coins_100", sms.ShouldAskForConfirmationCode().productID);
            // A wrong code returns null and leaves the failed purchase pending. The right code
            // returns the product and reports it as validated.
            Assert.Null(sms.ApplyConfirmationCode("321"));
            Assert.Equal("coins_100", sms.ApplyConfirmationCode("123").productID);
            Assert.Equal("validated menergyboost (restored); failed coins_100; validated coins_100; ", events);
        }
        finally
        {
            // The events are static, so they are unsubscribed to keep later tests from appending
            // here.
            InAppStore.OnProductPurchaseValidationSucceeded -= Record;
            InAppStore.OnProductPurchase_Failure -= RecordFailure;
            Player.Quit();
        }
    }
}
