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
        Button<AchievementsButton>(signedIn.transform).gameObject.AddComponent<Achievements>();
        Button<LeaderboardsButton>(signedIn.transform).gameObject.AddComponent<Leaderboards>();
        // The other platforms' networks, hidden on Android.
        var ios = Add<IsIosGamersNetworkVisibility>("IosGamersNetwork", gamersNetwork.transform).transform;
        StaticText("GameCenter", "Game Center", ios);
        HideContent(ios);
        var xbox = Add<IsXBoxLiveGamersNetworkVisibility>("XBoxLiveGamersNetwork", gamersNetwork.transform).transform;
        StaticText("XboxLive", "Xbox Live", xbox);
        HideContent(xbox);

        Label<FriendInvitesRewardInfoText>(canvas);
        Label<FacebookInvitedFriendsInfoText>(canvas);
        Label<facebookInvitedFriendsText>(canvas);
        // A reward per row of the invite table: the friends it needs, and a mark once they are invited.
        var inviteReward = Add<FriendInviteRewardConfigurationBinding>("FriendInviteReward", null).gameObject;
        inviteReward.SetActive(false);
        Label<FriendInviteRewardConfigurationFriendsText>(inviteReward.transform);
        StaticText("Unlocked", "unlocked", Add<FriendInviteRewardIsUnlockedVisibility>("RewardUnlocked", inviteReward.transform).transform);
        HideContent(inviteReward.transform);
        Serialize(Add<FriendInviteRewardsGrid>("FriendInviteRewardsGrid", canvas), "itemPrefab", inviteReward);
        Label<FacebookRemainingLumsText>(canvas);
        Button<FriendInviteOpenNativeInviteDialogButton>(canvas);

        // Opened by the Rating service of scene 0 when the menu comes back after a newly finished level.
        Button<RateButton>(LayerContent("Windows", "RatingWindow", canvas));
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
