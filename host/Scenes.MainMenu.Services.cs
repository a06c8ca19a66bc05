// The store, ads, gamers network, invite and rating parts of scene 1 (the main menu), made in code from the project's
// own components, as its scene file would make them.
using TordeRel;
using TordeRel.GamersNetwork;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The coins shop, the purchase windows, the ad banner, gamers network, invite and rating parts of the main menu.</summary>
    static partial void AddStoreAndServicesUi(Transform canvas)
    {
        // The back key of the phone: closes the open window, and confirms a purchase error.
        Add<AndroidBackButton>("AndroidBackButton");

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

        Add<AdBanner>("AdBanner", canvas);

        // Log in while signed out; log out, achievements and leaderboards while signed in.
        var gamersNetwork = Add<IsGamersNetworkEnabledVisibility>("GamersNetworkEnabled", canvas);
        var android = Add<IsAndroidGamersNetworkVisibility>("AndroidGamersNetwork", gamersNetwork.transform);
        Serialize(android, "androidGamersNetworkImplementation", Object.FindObjectOfType<AndroidGamersNetworkImplementation>());
        var signedOut = Add<IsGamersNetworkLoggedInVisibility>("GamersNetworkSignedOut", android.transform);
        Serialize(signedOut, "invert", true);
        Button<GamersNetworkLogInButton>(signedOut.transform);
        var signedIn = Add<IsGamersNetworkLoggedInVisibility>("GamersNetworkSignedIn", android.transform);
        Button<GamersNetworkLogOutButton>(signedIn.transform);
        Button<AchievementsButton>(signedIn.transform);
        Button<LeaderboardsButton>(signedIn.transform);

        Label<FriendInvitesRewardInfoText>(canvas);
        Label<FacebookInvitedFriendsInfoText>(canvas);
        Label<FacebookRemainingLumsText>(canvas);
        Button<FriendInviteOpenNativeInviteDialogButton>(canvas);

        // Opened by the Rating service of scene 0 when the menu comes back after a newly finished level.
        Button<RateButton>(LayerContent("Windows", "RatingWindow", canvas));
    }
}
