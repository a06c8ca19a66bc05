// The coins shop, made in code from the project's own components as the scene files would make it: the main menu and
// the level hold the same one.
using TordeRel;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The coins shop window, one entry per package, and the purchase in progress and error windows.</summary>
    private static void AddCoinsShop(Transform canvas)
    {
        // One entry per package of the configuration, each bound to its package by index (counting from 1); its buy
        // button is named by the package's id (BuyIAPPackageButton_coins_100), so that each can be clicked.
        var coinsShop = LayerContent("Windows", "CoinsShop", canvas);
        for (int index = 1; index <= Configuration.instance.iAPPackageConfigurations.Count; index++)
        {
            var package = Add<IAPPackageConfigurationBinding>("IAPPackage" + index, coinsShop);
            Serialize(package, "index", index);
            Label<IAPPackageAmountText>(package.transform);
            Label<IAPPackageCostText>(package.transform);
            var configuration = Configuration.instance.iAPPackageConfigurations[index - 1];
            Button<BuyIAPPackageButton>(package.transform).name += "_" + configuration.id;
            PackageBoughtMark(configuration.iapPackageType, package.transform);
        }
        Add<PurchaseInProgressWindowLayerSetter>("PurchaseInProgressWindowLayerSetter");
        Add<PurchaseErrorWindowLayerSetter>("PurchaseErrorWindowLayerSetter");
        new GameObject("Spinner").transform.SetParent(LayerContent("Windows", "PurchaseInProgressWindow", canvas), false);
        Button<PurchaserConfirmErrorMessageButton>(LayerContent("Windows", "PurchaseErrorWindow", canvas));
    }

    /// <summary>The energy boost's package shows what it adds; it and the unlimited checkpoints are marked once bought.</summary>
    private static void PackageBoughtMark(IAPPackageConfiguration.IAPPackageType type, Transform package)
    {
        Visibility bought = null;
        if (type == IAPPackageConfiguration.IAPPackageType.MENERGYBOOST)
        {
            Label<MaxEnergyBonusShopPackageAmountText>(package);
            bought = Add<IsMaxEnergyBonusShopPackageBoughtVisibility>("Bought", package);
        }
        else if (type == IAPPackageConfiguration.IAPPackageType.UNLIMITED_CHECKPOINTS)
            bought = Add<IsUnlimitedCheckpointsShopPackageBoughtVisibility>("Bought", package);
        if (bought == null) return;
        StaticText("BoughtText", "bought", bought.transform);
        HideContent(bought.transform);
    }
}
