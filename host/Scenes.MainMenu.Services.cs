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

        AddCoinsShop(canvas);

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
}
