/*
 * Exposes the profile's saved statistics as properties over a SerializedStatistics object taken
 * from the Profile service in AwakeEx. Every setter stores the value and calls SetChanged, and
 * several first raise a static change event. The properties are marked for the cheat GUI, and its
 * custom content adds buttons that raise some counters. The class also listens to the Purchaser's
 * IAPPackagePurchased event to count coins and coin packages bought, leaving restores out.
 * Per-package purchase counts sit in a list addressed by each package's 1-based index. All of this
 * needs AwakeEx to have assigned serializedStatistics first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel.CheatGui;
using TordeRel;
using UnityEngine;

public class StatisticsProfile : SingletonInitializationBehaviour<StatisticsProfile> {

    /// <summary>
    /// Assigned in AwakeEx from the Profile's serializedProfile. Every property below reads and
    /// writes through it.
    /// </summary>
    [NonSerialized]
    private SerializedStatistics serializedStatistics;

    /// <summary>
    /// These events are static, so listeners need no instance. A setter raises its event after
    /// storing the value and before SetChanged, and it does so on every set, even when the value is
    /// unchanged.
    /// </summary>
    public static event Action JumpsChanged;
    public static event Action JelliesChanged;
    public static event Action TrophiesChanged;
    public static event Action CollectedIngameRewardsChanged;
    public static event Action SecretRoomEnteredChanged;
    public static event Action TimesDiedChanged;
    public static event Action AirTimeChanged;

    /// <summary>
    /// Kept so OnDestroyEx can remove the purchase handler.
    /// </summary>
    Purchaser purchaser;

    [CheatGuiDisplayable(true, true)]
    public int jumps {
        get { return serializedStatistics.jumps; }
        set {
            serializedStatistics.jumps = value;
            if (JumpsChanged != null) {
                JumpsChanged();
            }
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int allJellies {
        get { return serializedStatistics.allJellies; }
        set {
            serializedStatistics.allJellies = value;
            if (JelliesChanged != null) {
                JelliesChanged();
            }
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int levelJellies {
        // Unlike allJellies, this counter raises no event.
        get { return serializedStatistics.levelJellies; }
        set {
            serializedStatistics.levelJellies = value;
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int trophies {
        get { return serializedStatistics.collectedTrophies; }
        set {
            serializedStatistics.collectedTrophies = value;
            if (TrophiesChanged != null) {
                TrophiesChanged();
            }
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int specialTrophies {
        get { return serializedStatistics.collectedSpecialTrophies; }
        set {
            serializedStatistics.collectedSpecialTrophies = value;
            if (TrophiesChanged != null) {
                TrophiesChanged();
            }
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int collectedSecrets {
        get { return serializedStatistics.collectedSecrets; }
        set {
            serializedStatistics.collectedSecrets = value;
            if (CollectedIngameRewardsChanged != null) {
                CollectedIngameRewardsChanged();
            }
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int enteredSecretRooms {
        get { return serializedStatistics.enteredSecretRooms; }
        set {
            serializedStatistics.enteredSecretRooms = value;
            if (SecretRoomEnteredChanged != null) {
                SecretRoomEnteredChanged();
            }
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int characterDeaths {
        get { return serializedStatistics.timesDied; }
        set {
            serializedStatistics.timesDied = value;
            if (TimesDiedChanged != null) {
                TimesDiedChanged();
            }
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public float airTime {
        get { return serializedStatistics.timeSpentInAirMs; }
        set {
            serializedStatistics.timeSpentInAirMs = value;
            if (AirTimeChanged != null) {
                AirTimeChanged();
            }
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int coinsPurchased {
        get {
            int coins = 0;
            // Get reports success as a bool and fills coins through ref. On failure the getter
            // returns 0.
            if (serializedStatistics.premiumPurchased.Get(ref coins)) {
                return coins;
            }
            return 0;
        }
        set {
            serializedStatistics.premiumPurchased.Set(value);
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int coinPackagesPurchased {
        get {
            int packages = 0;
            // Same pattern as coinsPurchased: when Get fails, the count reads as 0.
            if (serializedStatistics.premiumPackagesPurchased.Get(ref packages)) {
                return packages;
            }
            return 0;
        }
        set {
            serializedStatistics.premiumPackagesPurchased.Set(value);
            SetChanged();
        }
    }

    //Preferences

    [CheatGuiDisplayable(true, true)]
    public bool ratingButtonClicked {
        get {
            return serializedStatistics.ratingButtonClicked;
        }
        set {
            serializedStatistics.ratingButtonClicked = value;
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int highestSucceededLevel {
        get {
            return serializedStatistics.highestSucceededLevel;
        }
        set {
            serializedStatistics.highestSucceededLevel = value;
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public bool specialTrophyUnlocked {
        get {
            return serializedStatistics.specialTrophyUnlocked;
        }
        set {
            serializedStatistics.specialTrophyUnlocked = value;
            SetChanged();
        }
    }

    [CheatGuiInvokable(true, true)]
    public void ToggleSpecialTrophyUnlocked() {
        // Goes through the property, so SetChanged runs as well.
        specialTrophyUnlocked = !specialTrophyUnlocked;
    }

    [CheatGuiDisplayable(true, true)]
    public int totalTimesPremiumUsed {
        // A derived total with no setter. It sums the five per-purpose counters only, leaving out
        // shop entries and checkpoint uses. For example, 2 energy uses plus 1 key use gives 3.
        get {
            return 
                totalTimesPremiumUsedForEnergy 
                +
                totalTimesPremiumUsedForCheckpoints 
                +
                totalTimesPremiumUsedForPuzzleHints 
                +
                totalTimesPremiumUsedForInLevelHints 
                + 
                totalTimesPremiumUsedForKeys;
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int totalTimesPremiumUsedForEnergy {
        get {
            return serializedStatistics.totalTimesPremiumUsedForEnergy;
        }
        set {
            serializedStatistics.totalTimesPremiumUsedForEnergy = value;
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int totalTimesPremiumUsedForCheckpoints {
        get {
            return serializedStatistics.totalTimesPremiumUsedForCheckpoints;
        }
        set {
            serializedStatistics.totalTimesPremiumUsedForCheckpoints = value;
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int totalTimesPremiumUsedForPuzzleHints {
        get {
            return serializedStatistics.totalTimesPremiumUsedForPuzzleHints;
        }
        set {
            serializedStatistics.totalTimesPremiumUsedForPuzzleHints = value;
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int totalTimesPremiumUsedForInLevelHints {
        get {
            return serializedStatistics.totalTimesPremiumUsedForInLevelHints;
        }
        set {
            serializedStatistics.totalTimesPremiumUsedForInLevelHints = value;
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int totalTimesPremiumUsedForKeys {
        get {
            return serializedStatistics.totalTimesPremiumUsedForKeys;
        }
        set {
            serializedStatistics.totalTimesPremiumUsedForKeys = value;
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int totalTimesPremiumShopEntered {
        get {
            return serializedStatistics.totalTimesPremiumShopEntered;
        }
        set {
            serializedStatistics.totalTimesPremiumShopEntered = value;
            SetChanged();
        }
    }

    [CheatGuiDisplayable(true, true)]
    public int totalTimesCheckpointUsed {
        get {
            return serializedStatistics.totalTimesCheckpointUsed;
        }
        set {
            serializedStatistics.totalTimesCheckpointUsed = value;
            SetChanged();
        }
    }

    /// <summary>
    /// Waits on base initialization, Profile and Purchaser together. Binding the statistics and
    /// subscribing happen only once all of them are ready.
    /// </summary>
    protected override IEnumerable AwakeEx() {
        Profile profile;
        yield return WaitAll(
            base.AwakeEx()
            , GetService(out profile)
            , GetService(out purchaser)
        );
        serializedStatistics = profile.serializedProfile.serializedStatistics;
        purchaser.IAPPackagePurchased += OnIapPackagePurchased;
    }

    protected override void OnDestroyEx() {
        // Skips unsubscribing when no Purchaser was obtained.
        if (purchaser != null) {
            purchaser.IAPPackagePurchased -= OnIapPackagePurchased;
        }
        base.OnDestroyEx();
    }

    void OnIapPackagePurchased(IAPPackageConfiguration coinPackageConfiguration, bool restorePurchase, int revenueInCents, string itemId, string receipt, string signature) {
        // Only COINS packages are counted. Restored purchases are skipped, so a restore does not
        // add coins a second time. Buying a 500-coin package adds 500 to coinsPurchased and 1 to
        // coinPackagesPurchased.
        if (coinPackageConfiguration.iapPackageType == IAPPackageConfiguration.IAPPackageType.COINS) {
            if (restorePurchase == false) {
                // Each compound assignment runs the getter and then the setter, so SetChanged runs
                // for both counters.
                coinsPurchased += coinPackageConfiguration.amount;
                coinPackagesPurchased++;
            }
        }
    }

    /// <summary>
    /// The package index is 1-based, so index 3 reads list element 2. A null list, or a list
    /// shorter than the index, reads as 0 purchases.
    /// </summary>
    public int GetTotalTimesPremiumPackageBought(IAPPackageConfiguration coinPackageConfiguration) {
        List<int> purchasedList = serializedStatistics.totalTimesPremiumPackagePurchases;
        if(purchasedList == null) {
            return 0;
        }
        int index = coinPackageConfiguration.index;
        if (purchasedList.Count < index) {
            return 0;
        }
        return serializedStatistics.totalTimesPremiumPackagePurchases[index - 1];
    }

    public void SetTotalTimesPremiumPackageBought(IAPPackageConfiguration coinPackageConfiguration, int times) {
        // Creates the list on first use, since saved data may hold none.
        if (serializedStatistics.totalTimesPremiumPackagePurchases == null) {
            serializedStatistics.totalTimesPremiumPackagePurchases = new List<int>();
        }
        List<int> purchasedList = serializedStatistics.totalTimesPremiumPackagePurchases;
        int index = coinPackageConfiguration.index;
        // Pads with zeros up to the index so that lower-indexed packages read as 0. An empty list
        // with index 3 becomes [0, 0, 0], and then element 2 is set to times.
        while (purchasedList.Count < index) {
            purchasedList.Add(0);
        }
        purchasedList[index - 1] = times;
        SetChanged();
    }

    [CheatGuiCustomContent()]
    private TordeRel.CheatGui.Cursor Menu(TordeRel.CheatGui.Cursor cursor) {
        cursor = IncrementalButtons(cursor);
        return cursor;
    }

    /// <summary>
    /// Each button asks the cursor for one buttonHeight rectangle in turn. Clicks go through the
    /// property setters, so change events and SetChanged fire as they do for normal play.
    /// </summary>
    private TordeRel.CheatGui.Cursor IncrementalButtons(TordeRel.CheatGui.Cursor cursor) {
        Rect r;
        r = cursor.Allocate(TordeRel.CheatGui.CheatGui.buttonHeight);
        if (GUI.Button(r, "Jumps + 100")) {
            jumps += 100;
        }
        r = cursor.Allocate(TordeRel.CheatGui.CheatGui.buttonHeight);
        if (GUI.Button(r, "Jellies + 100")) {
            allJellies += 100;
        }
        r = cursor.Allocate(TordeRel.CheatGui.CheatGui.buttonHeight);
        if (GUI.Button(r, "Deaths + 10")) {
            characterDeaths += 10;
        }
        r = cursor.Allocate(TordeRel.CheatGui.CheatGui.buttonHeight);
        if (GUI.Button(r, "AirTime + 10 Min")) {
            // 10 minutes times 60 seconds times 1000 gives 600000 milliseconds.
            airTime += 600000;
        }
        return cursor;
    }

}
