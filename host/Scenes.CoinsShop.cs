// The coins shop, made in code from the project's own components as the scene files would make it: the main menu and
// the level hold the same one.
using TordeRel;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The coins shop window, one entry per package, and the purchase in progress and error windows.</summary>
    private static void AddCoinsShop(Transform canvas)
    {
        // One entry per package of the configuration, each bound to its package by index (counting from 1).
        var coinsShop = LayerContent("Windows", "CoinsShop", canvas);
        for (int index = 1; index <= Configuration.instance.iAPPackageConfigurations.Count; index++)
        {
            var package = Add<IAPPackageConfigurationBinding>("IAPPackage" + index, coinsShop);
            Serialize(package, "index", index);
            Label<IAPPackageAmountText>(package.transform);
            Label<IAPPackageCostText>(package.transform);
            Button<BuyIAPPackageButton>(package.transform);
        }
        Add<PurchaseInProgressWindowLayerSetter>("PurchaseInProgressWindowLayerSetter");
        Add<PurchaseErrorWindowLayerSetter>("PurchaseErrorWindowLayerSetter");
        new GameObject("Spinner").transform.SetParent(LayerContent("Windows", "PurchaseInProgressWindow", canvas), false);
        Button<PurchaserConfirmErrorMessageButton>(LayerContent("Windows", "PurchaseErrorWindow", canvas));
    }
}
