/*
 * Turns gameplay, shop and purchase activity into analytics events sent through the static Tracker
 * API, each as an event name plus a string-to-string parameter dictionary. AwakeEx resolves the
 * configuration, statistics, purchaser, selected-level and scene-state services, subscribes to
 * purchases and scene changes, then waits for the Tracker singleton before sending app info and,
 * on a first launch, a first-launch event. Game code calls the public Track methods directly;
 * purchases and shop entries arrive through event handlers. Many events read StatisticsProfile
 * counters as they stand, and the "1st" variants fire only when a counter equals exactly 1.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using TordeRel;
using TordeRel.InAppStore;
using TordeRel.Tracker;
using SceneManagement = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// Inherits the coroutine-style AwakeEx and OnDestroyEx lifecycle and the GetService and WaitAll
/// helpers from InitializationBehaviour.
/// </summary>
public class GameTracker : InitializationBehaviour
{
	private const string highestSucceededLevelParameterName = "HighestSucceededLevel";
	private const string currentLevelParameterName = "CurrentLevel";
	private const string energyShopEnteredFromWhereParameterName = "EnergyShopEnteredFromWhere";
	/// <summary>
	/// The premium shop origin goes out under the key "ShopEnteredFromWhere", so the two shop
	/// origins are reported under different keys.
	/// </summary>
	private const string premiumShopEnteredFromWhereParameterName = "ShopEnteredFromWhere";

	/// <summary>
	/// Only TrackGeneralInfos checks this; when it is false the AppInfo event is skipped in the
	/// editor, while every other event is still sent there.
	/// </summary>
	[SerializeField] private bool TrackInEditor;

	private Configuration configuration;
	private StatisticsProfile statisticsProfile;
	private Purchaser purchaser;
	private SelectedLevelBinding selectedLevelBinding;
	private SceneState sceneState;
	private LayerManager layerManager;
	/// <summary>
	/// Persisted flag that TrackFirstLaunchInfo sets to true; AwakeEx reads it once to derive
	/// isFirstStart.
	/// </summary>
	private PlayerPreferences.Bool appAlreadyStarted;
	/// <summary>
	/// Persisted copy of the calendar week string taken on first launch; this class writes it but
	/// never reads it.
	/// </summary>
	private PlayerPreferences.String firstLaunchCalendarWeek;
	/// <summary>
	/// Callers assign this before TrackVideoForKeys, which sends its name as the minigame origin;
	/// NonSerialized keeps Unity from saving it with the component.
	/// </summary>
	[NonSerialized] public MinigameEnterMethod minigameEnterMethod;

	/// <summary>
	/// Shared builder for the per-character keys in TrackLevelFirstSuccess, cleared before each key
	/// is built.
	/// </summary>
	private StringBuilder stringBuilder = new StringBuilder(20);
	/// <summary>
	/// Starts as true until AwakeEx reads the persisted flag, so TrackInitialPremium or
	/// TrackInitialEnergy called before then treat the run as a first start.
	/// </summary>
	private bool isFirstStart = true;

	/// <summary>
	/// Trophy classes counted for the TotalNumberOfTrophies parameter of level-first-success
	/// events.
	/// </summary>
	private static readonly ATrophy.TrophyClass[] trophyClasses =
		{ATrophy.TrophyClass.Normal, ATrophy.TrophyClass.Special};

	/// <summary>
	/// Only special trophies, counted for the TotalNumberOfTrophy4 parameter of premium purchase
	/// events.
	/// </summary>
	private static readonly ATrophy.TrophyClass[] specialTrophyClasses = {ATrophy.TrophyClass.Special};

	/// <summary>
	/// Inclusive ranges that replace a raw death count with a coarse label; for example 4 deaths
	/// falls in 3..5 and is sent as "3-5". The ranges run contiguously from 0, and the last is
	/// open-ended through int.MaxValue.
	/// </summary>
	private static readonly Bucket[] numberOfDeathsBuckets =
		{
			new Bucket(0, 0, "0")
			, new Bucket(1, 2, "1-2")
			, new Bucket(3, 5, "3-5")
			, new Bucket(6, 8, "6-8")
			, new Bucket(9, 20, "9-20")
			, new Bucket(21, int.MaxValue, "21+")
		};

	/// <summary>
	/// Same scheme for level starts, beginning at 1; for example 15 starts lands in 10..21 and is
	/// sent as "10-21". A count of 0 matches none of these buckets.
	/// </summary>
	private static readonly Bucket[] numberOfLevelStartsBuckets =
		{
			new Bucket(1, 1, "1")
			, new Bucket(2, 3, "2-3")
			, new Bucket(4, 6, "4-6")
			, new Bucket(7, 9, "7-9")
			, new Bucket(10, 21, "10-21")
			, new Bucket(22, int.MaxValue, "22+")
		};

	/// <summary>
	/// Closed integer interval paired with the label the tracker receives in place of the exact
	/// value.
	/// </summary>
	private class Bucket
	{
		public readonly int lowerBound;
		public readonly int upperBound;
		public readonly string name;

		public Bucket(int lowerBound, int upperBound, string name)
		{
			// Rejects inverted ranges; equal bounds are allowed and make a single-value bucket
			// such as 0..0.
			if (lowerBound > upperBound)
				throw new ArgumentException();
			this.lowerBound = lowerBound;
			this.upperBound = upperBound;
			this.name = name;
		}

		public bool Contains(int value)
		{
			// Both ends are inclusive, so a value equal to int.MaxValue still falls in the
			// open-ended last bucket.
			return value >= lowerBound && value <= upperBound;
		}
	}

	protected bool IsTracking { get { return true; } }

	/// <summary>
	/// Evaluated each time an event is built, so it carries the profile's value at that moment.
	/// </summary>
	private string highestSucceededLevelParameterValue
	{
		get { return statisticsProfile.highestSucceededLevel.ToString(); }
	}

	/// <summary>
	/// Index of the level held by the SelectedLevelBinding service; it is sent as CurrentLevel and
	/// doubles as the shop origin outside MainMenu.
	/// </summary>
	private string currentLevelParameterValue
	{
		get { return selectedLevelBinding.Data.index.ToString(); }
	}

	private string versionParameterValue
	{
		get { return configuration.version; }
	}

	/// <summary>
	/// Gives "Map" while the MainMenu scene is active and otherwise the current level index, for
	/// example "12" when energy is bought inside level 12.
	/// </summary>
	private string energyShopEnteredFromWhereParameterValue
	{
		get
		{
			// This is super hacky, but find me another way where
			// you don't need to touch the game core...
			if (SceneManagement.GetActiveScene().name == "MainMenu")
			{
				return "Map";
			}
			return currentLevelParameterValue;
		}
	}

	/// <summary>
	/// In MainMenu the origin comes from the UI layers: an EnergyShop window on top of the Windows
	/// stack takes precedence, otherwise the Screens state is mapped to a label, with null, empty
	/// or Map all giving "Map" and any other screen giving "Undefined". Outside MainMenu it is the
	/// current level index.
	/// </summary>
	private string premiumShopEnteredFromWhereParameterValue
	{
		get
		{
			// This is super hacky, but find me another way where
			// you don't need to touch the game core...
			if (SceneManagement.GetActiveScene().name == "MainMenu")
			{
				// layerManager is dereferenced without a check here, so a LayerManager service
				// must be present whenever this runs in MainMenu.
				var windowsState = layerManager.TopOfStack("Windows");

				if (windowsState == "EnergyShop")
					return "EnergyShop";

				var screenState = layerManager.GetLayerState("Screens");

				switch (screenState)
				{
					case "Puzzle":
						return "PuzzleScreen";
					case "Character":
						return "CharacterScreen";
					case null:
					case "":
					case "Map":
						return "Map";
					default:
						return "Undefined";
				}
			}
			else
			{
				return currentLevelParameterValue;
			}
		}
	}

	/// <summary>
	/// The preference objects are created before the wait so appAlreadyStarted can be read as soon
	/// as the services have resolved.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		appAlreadyStarted = new PlayerPreferences.Bool("AppAlreadyStarted", false);
		firstLaunchCalendarWeek = new PlayerPreferences.String("FirstLaunchCalendarWeek", String.Empty);

		// Waits for the base initialization and all five services together; every field used
		// further down is assigned only after this yield.
		yield return WaitAll(base.AwakeEx(),
			GetService(ref configuration),
			GetService(ref statisticsProfile),
			GetService(ref purchaser),
			GetService(ref selectedLevelBinding),
			GetService(ref sceneState)
		);

		// Read once per run and before TrackFirstLaunchInfo sets the persisted flag, so
		// isFirstStart stays true for the whole first session.
		isFirstStart = !appAlreadyStarted.value;

		purchaser.IAPPackagePurchased += TrackIapPackagePurchased;
		
		sceneState.StateChanged += OnSceneStateChanged;

		// Attaches to whichever LayerManager exists now; managers created later are picked up
		// through OnSceneStateChanged.
		UpdateLayerManager();

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iPhone builds, log messages with this text are excluded by LogHook, with
			// stacktrace filtering turned on.
			LogHook.AddExcludeFilter("An invalid object handle was used.", filterStacktrace: true);
		}

		// Polls once per frame until the Tracker singleton reports it is initialized, so AppInfo
		// and FirstAppLaunch go out only after that point.
		while (!SingletonMonoBehaviour<Tracker>.Instance.isInitialized)
		{
			yield return null;
		}
		TrackGeneralInfos();

		if (isFirstStart)
		{
			TrackFirstLaunchInfo("unknown");
		}
	}

	/// <summary>
	/// The null checks cover destruction that comes before the related service or manager was ever
	/// assigned.
	/// </summary>
	protected override void OnDestroyEx()
	{
		if (purchaser != null)
		{
			purchaser.IAPPackagePurchased -= TrackIapPackagePurchased;
		}

		if (sceneState != null)
		{
			sceneState.StateChanged -= OnSceneStateChanged;
		}

		if (layerManager != null)
		{
			layerManager.LayerChanged -= OnLayerChanged;
		}

		base.OnDestroyEx();
	}

	private void OnSceneStateChanged(SceneState.State state)
	{
		UpdateLayerManager();
	}

	/// <summary>
	/// Moves the LayerChanged subscription to the LayerManager that is current now. Unsubscribing
	/// first stops an old manager from calling into this object and prevents a double subscription
	/// when the same instance comes back. layerManager stays null when no manager is found.
	/// </summary>
	private void UpdateLayerManager()
	{
		// reset previous layerManager
		if (layerManager != null)
		{
			layerManager.LayerChanged -= OnLayerChanged;
		}
		layerManager = GetService<LayerManager>(null);
		if (layerManager != null)
		{
			layerManager.LayerChanged += OnLayerChanged;
		}
	}

	/// <summary>
	/// Counts an entry into the coins shop only when it did not come from one of the three
	/// purchase-flow windows, so returning to the shop after a purchase attempt is not counted
	/// again. The counter is raised before TrackPremiumShopEntered, which checks it for 1.
	/// </summary>
	private void OnLayerChanged(string layer, string oldState, string newState)
	{
		if (layer == "Windows" && newState == "CoinsShop" && oldState != "PurchaseInProgressWindow"
			&& oldState != "PurchaseErrorWindow" && oldState != "PurchaseSuccessWindow")
		{
			statisticsProfile.totalTimesPremiumShopEntered++;
			TrackPremiumShopEntered();
		}
	}

	/// <summary>
	/// Linear scan that returns the first bucket whose range holds the value, or null when none
	/// does.
	/// </summary>
	private Bucket FindBucket(Bucket[] buckets, int value)
	{
		for (int i = 0; i < buckets.Length; ++i)
		{
			var bucket = buckets[i];
			if (bucket.Contains(value))
				return bucket;
		}
		return null;
	}

	/// <summary>
	/// Reports the starting premium grant only while isFirstStart is true; calls in later runs send
	/// nothing.
	/// </summary>
	public void TrackInitialPremium(int amount)
	{
		if (isFirstStart)
		{
			TrackResourceReceived(ResourceType.Premium, amount, ResourceLocation.InitialPremium);
		}
	}

	public void TrackInitialEnergy(int amount)
	{
		if (isFirstStart)
		{
			TrackResourceReceived(ResourceType.Energy, amount, ResourceLocation.InitialEnergy);
		}
	}

	/// <summary>
	/// Marks the app as started in persistent preferences, stores the current calendar week, and
	/// sends FirstAppLaunch with the version, the week and the campaign name.
	/// </summary>
	private void TrackFirstLaunchInfo( string campaignName )
    {
		appAlreadyStarted.value = true;
		var parameters = new Dictionary<string, string> {
			{ "Version", versionParameterValue },
		};
		var calendarWeekString = CalendarWeek.GetCalendarWeekString();
		firstLaunchCalendarWeek.value = calendarWeekString;
		Debug.Log("CalendarWeekString: " + calendarWeekString);
		parameters.Add("CalendarWeek", calendarWeekString);
		parameters.Add("CampaignName", campaignName);
		Tracker.TrackEvent("FirstAppLaunch", parameters);
	}

	private void TrackGeneralInfos()
	{
		// Outside the editor this is sent unconditionally; inside the editor only when
		// TrackInEditor is set.
		if (!Application.isEditor || TrackInEditor)
		{
			var parameters = new Dictionary<string, string> {
				{ "Version", versionParameterValue },
				{ "TrackerVersion", versionParameterValue },
				{ "SystemLanguage", Application.systemLanguage.ToString() },
				{ "PackageInstaller", AndroidHelper.GetPackageInstaller() },
			};
			Tracker.TrackEvent("AppInfo", parameters);
		}
	}

	/// <summary>
	/// Handler for the purchaser's IAPPackagePurchased event, also public. Restored purchases are
	/// ignored. For each handled package type, events go out only with positive revenue and a
	/// non-empty currency code, so a 0-cent purchase sends nothing. Package types not listed in the
	/// switch send nothing at all.
	/// </summary>
	public void TrackIapPackagePurchased(IAPPackageConfiguration iapPackageConfiguration, bool restorePurchase,
		int revenueInCents, string itemId, string receipt, string signature)
	{
		if (restorePurchase)
			return;

		switch (iapPackageConfiguration.iapPackageType)
		{
			case IAPPackageConfiguration.IAPPackageType.COINS:
				// The per-package count is raised before the revenue check, so zero-revenue coin
				// purchases still count, and TrackBuyPremium already sees the new count when it
				// tests for a first purchase.
				var totalTimesPremiumPackageBought =
					statisticsProfile.GetTotalTimesPremiumPackageBought(iapPackageConfiguration);
				statisticsProfile.SetTotalTimesPremiumPackageBought(iapPackageConfiguration,
					totalTimesPremiumPackageBought + 1);

				var currencyCode = iapPackageConfiguration.cost.currencyCode;

				if (revenueInCents > 0 && !string.IsNullOrEmpty(currencyCode))
				{
					TrackBuyPremium(iapPackageConfiguration);
					TrackProductPurchased(revenueInCents, currencyCode, "CoinPackage", itemId, "Shop",
						receipt, signature);
				}
				break;

			case IAPPackageConfiguration.IAPPackageType.MENERGYBOOST:
				var maxEnergyBoostCurrencyCode = iapPackageConfiguration.cost.currencyCode;

				if (revenueInCents > 0 && !string.IsNullOrEmpty(maxEnergyBoostCurrencyCode))
				{
					TrackBuyMaxEnergyBoost();
					TrackProductPurchased(revenueInCents, maxEnergyBoostCurrencyCode, "MaxEnergyBoost", itemId, "Shop",
						receipt, signature);
				}
				break;

			case IAPPackageConfiguration.IAPPackageType.UNLIMITED_CHECKPOINTS:
				var checkpointsCurrencyCode = iapPackageConfiguration.cost.currencyCode;

				if (revenueInCents > 0 && !string.IsNullOrEmpty(checkpointsCurrencyCode))
				{
					TrackBuyUnlimitedCheckpoints();
					TrackProductPurchased(revenueInCents, checkpointsCurrencyCode, "Checkpoints", itemId, "Shop",
						receipt, signature);
				}
				break;
		}
	}

	/// <summary>
	/// Adds the highest succeeded level as an extra parameter to the purchase event.
	/// </summary>
	private void TrackProductPurchased(int revenueInCents, string currencyCode, string itemType, string itemId,
		string cartType, string receipt, string signature)
	{
		var parameters = new Dictionary<string, string> { {highestSucceededLevelParameterName, highestSucceededLevelParameterValue} };
		// The store singleton is cast to GameInAppStore because the provider check below reads a
		// member of that type.
		var gameInAppStore = InAppStore.Instance as GameInAppStore;

		// The Google payment provider takes the Google Play path, which also forwards the receipt and
		// signature; every other provider sends the purchase without them.
		if (gameInAppStore.androidPaymentProvider == GameInAppStore.AndroidPaymentProvider.Google)
			Tracker.TrackPurchase_GooglePlay(currencyCode, revenueInCents, itemType, itemId, cartType, receipt,
				signature, parameters);
		else
			Tracker.TrackPurchase(currencyCode, revenueInCents, itemType, itemId, cartType, parameters);
	}

	public void TrackFriendsInvited(int count, int totalCount)
	{
		var eventName = "FriendsInvited";
		var parameters = new Dictionary<string, string>
		{
			{"FriendInviteCount", count.ToString()},
			{"TotalFriendInviteCount", totalCount.ToString()}
		};
		Tracker.TrackEvent(eventName, parameters);
	}

	/// <summary>
	/// Zero-padded to two digits, for example id 7 becomes "07", which gives event names such as
	/// "Char07Unlocked".
	/// </summary>
	private string FormattedCharacterId(Character character)
	{
		return character.Id.ToString("D2");
	}

	public void TrackCharUnlocked(Character character)
	{
		// The character with id 1 produces no unlock event.
		if (character.Id == 1)
			return;

		var eventName = "Char" + FormattedCharacterId(character) + "Unlocked";
		var parameters =
			new Dictionary<string, string> {{highestSucceededLevelParameterName, highestSucceededLevelParameterValue}};

		Tracker.TrackEvent(eventName, parameters);
	}

	public void TrackCharHatched(Character character)
	{
		var eventName = "Char" + FormattedCharacterId(character) + "Hatched";
		var parameters = new Dictionary<string, string>();

		Tracker.TrackEvent(eventName, parameters);
	}

	public void TrackPirateDetected()
	{
		var eventName = "Pirate";
		var parameters = new Dictionary<string, string>
		{
			{highestSucceededLevelParameterName, highestSucceededLevelParameterValue}
		};
		Tracker.TrackEvent(eventName, parameters);
	}

	/// <summary>
	/// Sends "L###First" (for example "L005First" for level 5) with the trophy total, bucketed
	/// deaths and starts, checkpoint use, player level and one CharNNLvl entry per character
	/// holding its CharacterState. Characters in the list need distinct ids, because Dictionary.Add
	/// throws on a repeated key.
	/// </summary>
	public void TrackLevelFirstSuccess(LevelTargetInfo levelInfo, List<Character> characters)
	{
		var totalCollectedTrophiesCount =
			TrophyManager.instance.getTotalCollectedTrophiesCount(trophyClasses);

		// Deaths must be at least 0 and starts at least 1, because the .name reads below need a
		// matching bucket.
		var deathsBucket = FindBucket(numberOfDeathsBuckets, levelInfo.numberOfDeaths);
		var levelStartsBucket = FindBucket(numberOfLevelStartsBuckets, levelInfo.numberOfLevelStarts);

		var checkpointUsed = LevelCheckpointHandler.checkpointUsed;
		var playerLvl = PlayerLevelManager.instance.GetPlayerLevel().ToString();

		var parameters = new Dictionary<string, string>
		{
			{"TotalNumberOfTrophies", totalCollectedTrophiesCount.ToString()},
			{"NumberOfDeaths", deathsBucket.name},
			{"NumberOfLevelStarts", levelStartsBucket.name},
			{"CheckpointUsed", checkpointUsed.ToString()},
			{"PlayerLvl", playerLvl}
		};

		for (var i = 0; i < characters.Count; ++i)
		{
			// Clearing the builder first keeps keys from piling up, so the second key reads
			// "Char03Lvl" rather than "Char02LvlChar03Lvl".
			stringBuilder.Length = 0;
			var character = characters[i];
			stringBuilder.Append("Char");
			var characterId = FormattedCharacterId(character);
			stringBuilder.Append(characterId);
			stringBuilder.Append("Lvl");
			parameters.Add(stringBuilder.ToString(), character.CharacterState.ToString());
		}

		var eventName = "L" + levelInfo.index.ToString("D3") + "First";
		Tracker.TrackEvent(eventName, parameters);
	}

	public void TrackItemRewardCollected(LevelTargetInfo levelInfo, int rewardIdInLevel)
	{
		var eventName = "ItemRewardCollected";
		var parameters = new Dictionary<string, string>
		{
			{ "ID", "L" + levelInfo.index.ToString("D3") + "_" + rewardIdInLevel }
		};
		Tracker.TrackEvent(eventName, parameters);
	}

	public void TrackTrophyUnlocked(ATrophy trophy)
	{
		var eventName = "Trophy" + trophy.Id + "Unlocked";
		var parameters = new Dictionary<string, string> {{currentLevelParameterName, currentLevelParameterValue}};
		Tracker.TrackEvent(eventName, parameters);
	}

	public void TrackCheckpointUsed(EnergyBarrier energyBarrier)
	{
		var eventName = "Checkpoint" + energyBarrier.id + "Used";
		var parameters = new Dictionary<string, string> {{currentLevelParameterName, currentLevelParameterValue}};
		Tracker.TrackEvent(eventName, parameters);
	}

	/// <summary>
	/// Reads the shared premium-use counter as it stands, so that counter must already include the
	/// current use for the first one to be caught at 1.
	/// </summary>
	private void TrackUsePremium1st(PremiumSink premiumSink)
	{
		if (statisticsProfile.totalTimesPremiumUsed == 1)
		{
			var eventName = "UsePremium1st";
			var parameters = new Dictionary<string, string>
				{{"PremiumSink", premiumSink.ToString()}, {highestSucceededLevelParameterName, highestSucceededLevelParameterValue}};
			Tracker.TrackEvent(eventName, parameters);
		}
	}

	/// <summary>
	/// Every call sends UsePremiumForEnergy with the running total, and a total of exactly 1 also
	/// sends the 1st variant; the counter must already include this use. The shared first-use check
	/// runs last.
	/// </summary>
	public void TrackUsePremiumForEnergy()
	{
		var totalTimesPremiumUsedForEnergy = statisticsProfile.totalTimesPremiumUsedForEnergy;

		var eventName = "UsePremiumForEnergy";
		var parameters = new Dictionary<string, string>
			{{energyShopEnteredFromWhereParameterName, energyShopEnteredFromWhereParameterValue}, {"TotalTimesPremiumUsedForEnergy", totalTimesPremiumUsedForEnergy.ToString()}};
		Tracker.TrackEvent(eventName, parameters);

		if (totalTimesPremiumUsedForEnergy == 1)
		{
			eventName = "UsePremiumForEnergy1st";
			parameters = new Dictionary<string, string>
				{{energyShopEnteredFromWhereParameterName, energyShopEnteredFromWhereParameterValue}, {highestSucceededLevelParameterName, highestSucceededLevelParameterValue}};
			Tracker.TrackEvent(eventName, parameters);
		}

		TrackUsePremium1st(PremiumSink.Energy);
	}

	/// <summary>
	/// Same pattern as the energy sink, keyed on the checkpoint counter and reporting the current
	/// level.
	/// </summary>
	public void TrackUsePremiumForCheckpoints()
	{
		var totalTimesPremiumUsedForCheckpoints =
			statisticsProfile.totalTimesPremiumUsedForCheckpoints;

		var eventName = "UsePremiumForCheckpoints";
		var parameters = new Dictionary<string, string>
			{{currentLevelParameterName, currentLevelParameterValue}, {"TotalTimesPremiumUsedForCheckpoints", totalTimesPremiumUsedForCheckpoints.ToString()}};
		Tracker.TrackEvent(eventName, parameters);

		if (totalTimesPremiumUsedForCheckpoints == 1)
		{
			eventName = "UsePremiumForCheckpoints1st";
			parameters = new Dictionary<string, string>
				{{highestSucceededLevelParameterName, highestSucceededLevelParameterValue}, {currentLevelParameterName, currentLevelParameterValue}};
			Tracker.TrackEvent(eventName, parameters);
		}

		TrackUsePremium1st(PremiumSink.Checkpoints);
	}

	/// <summary>
	/// Same pattern, with the puzzle id sent as "puzzleId" in both events.
	/// </summary>
	public void TrackUsePremiumForPuzzleHints(int puzzleId)
	{
		var totalTimesPremiumUsedForPuzzleHints =
			statisticsProfile.totalTimesPremiumUsedForPuzzleHints;

		var eventName = "UsePremiumForPuzzleHints";
		var parameters = new Dictionary<string, string>
		{
			{"puzzleId", puzzleId.ToString()},
			{"TotalTimesPremiumUsedForPuzzleHints", totalTimesPremiumUsedForPuzzleHints.ToString()}
		};
		Tracker.TrackEvent(eventName, parameters);

		if (totalTimesPremiumUsedForPuzzleHints == 1)
		{
			eventName = "UsePremiumForPuzzleHints1st";
			parameters = new Dictionary<string, string>
				{{"puzzleId", puzzleId.ToString()}, {highestSucceededLevelParameterName, highestSucceededLevelParameterValue}};
			Tracker.TrackEvent(eventName, parameters);
		}

		TrackUsePremium1st(PremiumSink.PuzzleHints);
	}

	/// <summary>
	/// Same pattern, keyed on the in-level hint counter.
	/// </summary>
	public void TrackUsePremiumForInLevelHints()
	{
		var totalTimesPremiumUsedForInLevelHints =
			statisticsProfile.totalTimesPremiumUsedForInLevelHints;

		var eventName = "UsePremiumForInLevelHints";
		var parameters = new Dictionary<string, string>
		{
			{currentLevelParameterName, currentLevelParameterValue},
			{"TotalTimesPremiumUsedForInLevelHints", totalTimesPremiumUsedForInLevelHints.ToString()}
		};
		Tracker.TrackEvent(eventName, parameters);

		if (totalTimesPremiumUsedForInLevelHints == 1)
		{
			eventName = "UsePremiumForInLevelHints1st";
			parameters = new Dictionary<string, string>
				{{currentLevelParameterName, currentLevelParameterValue}, {highestSucceededLevelParameterName, highestSucceededLevelParameterValue}};
			Tracker.TrackEvent(eventName, parameters);
		}

		TrackUsePremium1st(PremiumSink.InLevelHints);
	}

	/// <summary>
	/// Same pattern, keyed on the keys counter; the 1st variant carries only the highest succeeded
	/// level.
	/// </summary>
	public void TrackUsePremiumForKeys()
	{
		var totalTimesPremiumUsedForPuzzleKeys =
			statisticsProfile.totalTimesPremiumUsedForKeys;

		var eventName = "UsePremiumForKeys";
		var parameters = new Dictionary<string, string>
		{
			{highestSucceededLevelParameterName, highestSucceededLevelParameterValue},
			{"TotalTimesPremiumUsedForKeys", totalTimesPremiumUsedForPuzzleKeys.ToString()}
		};
		Tracker.TrackEvent(eventName, parameters);

		if (totalTimesPremiumUsedForPuzzleKeys == 1)
		{
			eventName = "UsePremiumForKeys1st";
			parameters = new Dictionary<string, string> {{highestSucceededLevelParameterName, highestSucceededLevelParameterValue}};
			Tracker.TrackEvent(eventName, parameters);
		}

		TrackUsePremium1st(PremiumSink.Keys);
	}

	/// <summary>
	/// Sends "BuyPremiumN", where N is the package index, then "BuyPremiumNFirst" when this
	/// package's count, already raised in TrackIapPackagePurchased, equals 1. The special trophy
	/// count is computed once and used by both events.
	/// </summary>
	private void TrackBuyPremium(IAPPackageConfiguration iapPackageConfiguration)
	{
		var totalCollectedTrophiesCount =
			TrophyManager.instance.getTotalCollectedTrophiesCount(specialTrophyClasses);
		var specialTrophiesParameterName = "TotalNumberOfTrophy4";
		var specialTrophiesParameterValue = totalCollectedTrophiesCount.ToString();

		{
			var eventName = "BuyPremium" + iapPackageConfiguration.index;
			var parameters = new Dictionary<string, string>
			{
				{premiumShopEnteredFromWhereParameterName, premiumShopEnteredFromWhereParameterValue},
				{specialTrophiesParameterName, specialTrophiesParameterValue}
			};
			Tracker.TrackEvent(eventName, parameters);
		}
		if (statisticsProfile.GetTotalTimesPremiumPackageBought(iapPackageConfiguration) == 1)
		{
			var eventName = "BuyPremium" + iapPackageConfiguration.index + "First";
			var parameters = new Dictionary<string, string> {
				{premiumShopEnteredFromWhereParameterName, premiumShopEnteredFromWhereParameterValue},
				{highestSucceededLevelParameterName, highestSucceededLevelParameterValue},
				{specialTrophiesParameterName, specialTrophiesParameterValue}
			};
			Tracker.TrackEvent(eventName, parameters);
		}
	}

	/// <summary>
	/// The origin is reported under the energy shop key.
	/// </summary>
	private void TrackBuyMaxEnergyBoost()
	{
		{
			var eventName = "BuyMaxEnergyBoost";
			var parameters = new Dictionary<string, string>
			{
				{highestSucceededLevelParameterName, highestSucceededLevelParameterValue},
				{energyShopEnteredFromWhereParameterName, energyShopEnteredFromWhereParameterValue}
			};
			Tracker.TrackEvent(eventName, parameters);
		}
	}

	/// <summary>
	/// Also uses the energy shop origin, and adds the profile's total number of checkpoint uses.
	/// </summary>
	private void TrackBuyUnlimitedCheckpoints()
	{
		var eventName = "BuyUnlimitedCheckpoints";
		var parameters = new Dictionary<string, string>
		{
			{highestSucceededLevelParameterName, highestSucceededLevelParameterValue},
			{energyShopEnteredFromWhereParameterName, energyShopEnteredFromWhereParameterValue},
			{
				"CheckpointsUsedBefore", statisticsProfile.totalTimesCheckpointUsed.ToString()
			}
		};
		Tracker.TrackEvent(eventName, parameters);
	}

	/// <summary>
	/// Called from OnLayerChanged after the shop counter has been raised, so a value of 1 marks the
	/// first entry.
	/// </summary>
	private void TrackPremiumShopEntered()
	{
		{
			var eventName = "PremiumShopEntered";
			var parameters = new Dictionary<string, string>
			{
				{premiumShopEnteredFromWhereParameterName, premiumShopEnteredFromWhereParameterValue}
			};
			Tracker.TrackEvent(eventName, parameters);
		}

		if (statisticsProfile.totalTimesPremiumShopEntered == 1)
		{
			var eventName = "PremiumShopEntered" + "1st";
			var parameters = new Dictionary<string, string>
				{{premiumShopEnteredFromWhereParameterName, premiumShopEnteredFromWhereParameterValue}, {highestSucceededLevelParameterName, highestSucceededLevelParameterValue}};
			Tracker.TrackEvent(eventName, parameters);
		}
	}

	/// <summary>
	/// Enum values are sent by name; for example ResourceType.Energy with
	/// ResourceLocation.LevelStart becomes "Energy" and "LevelStart".
	/// </summary>
	public void TrackResourceReceived(ResourceType resourceType, float amount, ResourceLocation resourceLocation)
	{
		Tracker.TrackResourceReceived(resourceType.ToString(), amount, resourceLocation.ToString());
	}

	public void TrackResourceSpent(ResourceType resourceType, float amount, ResourceLocation resourceLocation)
	{
		Tracker.TrackResourceSpent(resourceType.ToString(), amount, resourceLocation.ToString());
	}

  	/// <summary>
  	/// The request events for videos carry the current level or other context; the matching Deliv
  	/// events carry no parameters.
  	/// </summary>
  	public void TrackVideoForCheckpoints()
	{
		var eventName = "VideoForCheckpoints";
		var parameters = new Dictionary<string, string> {{currentLevelParameterName, currentLevelParameterValue}};
		Tracker.TrackEvent(eventName, parameters);
	}

	public void TrackVideoForCheckpointsDeliv()
	{
		var eventName = "VideoForCheckpointsDeliv";
		var parameters = new Dictionary<string, string>();
		Tracker.TrackEvent(eventName, parameters);
	}
	public void TrackVideoForLevelStart()
	{
		var eventName = "VideoForLevelStart";
		var parameters = new Dictionary<string, string> {{currentLevelParameterName, currentLevelParameterValue}};
		Tracker.TrackEvent(eventName, parameters);
	}

	public void TrackVideoForLevelStartDeliv()
	{
		var eventName = "VideoForLevelStartDeliv";
		var parameters = new Dictionary<string, string>();
		Tracker.TrackEvent(eventName, parameters);
	}
	/// <summary>
	/// Uses minigameEnterMethod as last assigned, which starts as Automated, the first enum member.
	/// </summary>
	public void TrackVideoForKeys()
	{
		var eventName = "VideoForKeys";
		var parameters = new Dictionary<string, string>
		{
			{"MinigameEnteredFromWhere", minigameEnterMethod.ToString()},
			{highestSucceededLevelParameterName, highestSucceededLevelParameterValue}
		};
		Tracker.TrackEvent(eventName, parameters);
	}

	public void TrackVideoForKeysDeliv()
	{
		var eventName = "VideoForKeysDeliv";
		var parameters = new Dictionary<string, string>();
		Tracker.TrackEvent(eventName, parameters);
	}
	public void TrackUseKey()
	{
		var eventName = "UseKey";
		var parameters = new Dictionary<string, string>
		{
			{highestSucceededLevelParameterName, highestSucceededLevelParameterValue}
		};
		Tracker.TrackEvent(eventName, parameters);
	}

	/// <summary>
	/// Sent by name, so renaming a member changes the reported value.
	/// </summary>
	public enum MinigameEnterMethod
	{
		Automated,
		Button
	}

	/// <summary>
	/// Only passed through ToString into the PremiumSink parameter of UsePremium1st.
	/// </summary>
	public enum PremiumSink
	{
		Energy,
		Checkpoints,
		PuzzleHints,
		InLevelHints,
		Keys
	}

	/// <summary>
	/// Each member name becomes the location string in resource events, so renaming or removing one
	/// changes the reported data.
	/// </summary>
	public enum ResourceLocation
	{
		NotApplicable,
		CheatGuiSource,
		CheatGuiSink,
		InitialPremium,
		InitialEnergy,
		PremiumShop,
		EnergyShop,
		EnergyShopMaxEnergyBoost,
		RewardedVideo,
		TimedEnergyRefill,
		LevelStart,
		CheckpointUse,
		PuzzleHint,
		InLevelHint,
		FirstTimeLevelTrophy,
		FriendInviteReward,
		InLevelPickupReward,
		TreasureReward,
		MinigameReward,
		RewardTarget,
		KeysStore,
		LevelUp
	}

	public enum ResourceType
	{
		Premium,
		Energy,
		Keys
	}
}
