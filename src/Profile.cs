/*
 * Owns the deserialized profile that the other profile components read and change, and saves it
 * through ProfileStorage. AwakeEx waits for the configuration and cloud storage services and for
 * cloud sync. It then loads either the bytes handed over in profileToLoadOnRestart or the stored
 * profile. If none exists or it cannot be deserialized, it builds a new profile from configuration
 * defaults. Write does nothing until initialized is set at the end of AwakeEx, and it runs on
 * application quit and pause. When the cloud storage instantiator signals that player profile
 * initialization has begun, the profile is loaded or created again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using TordeRel.CheatGui;
using UnityEngine;
using TordeRel.WrappedSystemIO;
using TordeRel.CloudStorage;
using TordeRel.UnlockCode;

[ExecuteInEditMode]
public class Profile : SingletonInitializationBehaviour<Profile>
{
	public delegate void OffsetHandler(int delta);

	[NonSerialized]
	public SerializedProfile serializedProfile;
	Configuration configuration;

	/// <summary>
	/// Bytes placed here are used once by the next AwakeEx, which then clears the field; they take
	/// precedence over the stored profile.
	/// </summary>
	public static byte[] profileToLoadOnRestart;

	public event Action PremiumVersionUnlocked;
	
	public event Action PirateDetected;
	
	/// <summary>
	/// This value is kept only in this field, not in serializedProfile, which is what Write
	/// serializes.
	/// </summary>
	bool _premiumUpgradePurchased = false;
	
	[CheatGuiDisplayable(isEditable = true)]
	public bool premiumUpgradePurchased
	{
		get
		{
			return _premiumUpgradePurchased;
		}
		set
		{
			if (value != _premiumUpgradePurchased)
			{
				_premiumUpgradePurchased = value;
				// PremiumVersionUnlocked is raised only when the value changes to true, while
				// SetChanged runs even if the value did not change.
				if (value && PremiumVersionUnlocked != null)
				{
					PremiumVersionUnlocked();
				}
			}

			SetChanged();
		}
	}

	[CheatGuiDisplayable(isEditable = true)]
	public bool pirate
	{
		get
		{
			bool val = false;
			serializedProfile.pirate.Get(out val);
			return val;
		}
		set
		{
			// The value is compared with the stored one, so PirateDetected is raised only on a
			// real change, in either direction.
			if (value != pirate)
			{
				serializedProfile.pirate.Set(value);
				if (PirateDetected != null)
				{
					PirateDetected();
				}
			}
		}
	}
	
	[CheatGuiDisplayable(isEditable = true)]
	public bool unlimitedCheckpointsShopPackageBought
	{
		get
		{
			bool val = false;
			serializedProfile.unlimitedCheckpointsShopPackageBought.Get(out val);
			return val;
		}
		set
		{
			serializedProfile.unlimitedCheckpointsShopPackageBought.Set(value);
			SetChanged();
		}
	}
	
	[CheatGuiInvokable]
	public void ToggleUnlimitedCheckPoint()
	{
		unlimitedCheckpointsShopPackageBought = !unlimitedCheckpointsShopPackageBought;
	}

	public StatisticsProfile statistics{ get; private set;}

	public bool initialized { get; private set; }

	public Dictionary<string, long> lastRewardedVideoWatchTimeTicks
	{
		get
		{
			return serializedProfile.lastRewardedVideoWatchTimeTicks;
		}
	}
	
	override protected IEnumerable AwakeEx()
	{
		CloudStorageInstantiator cloudStorageInstantiator;
		CloudStorage cloudStorage;
		yield return WaitAll(base.AwakeEx(),
			GetService(out configuration),
			GetService(out cloudStorageInstantiator),
			GetService(out cloudStorage)
			);
		// Loading starts only after sync with cloud storage has completed.
		yield return WaitForServiceSync(cloudStorage);
			
		if (Profile.profileToLoadOnRestart != null)
		{
			Load(Profile.profileToLoadOnRestart);
			// The field is cleared so the handed-over bytes are applied only once.
			Profile.profileToLoadOnRestart = null;
		}
		else
		{
			LoadOrCreateSerializedProfile();
		}
		
		// After this subscription, each later signal reads storage again and replaces
		// serializedProfile.
		cloudStorageInstantiator.PlayerProfileInitializationBegan += LoadOrCreateSerializedProfile;
		
		// Until this is set, Write returns at once, including the Write calls made by Load and
		// LoadOrCreateSerializedProfile earlier in this method.
		initialized = true;
	}

	void OnStatisticsChanged(IDependencyObject statistics)
	{
		SetChanged();
	}

	void LoadOrCreateSerializedProfile()
	{
		if (ProfileStorage.DoesProfileExist())
		{
			byte[] bytes = ProfileStorage.Read();
			Load(bytes);
		}
		else
		{
			Debug.Log("No profile exists. Creating new profile.");
			serializedProfile = CreateInitialProfile();
			Write();
		}
	}

	void Load(byte[] bytes)
	{
		ProfileSerializer.DeSerializationStatus status = ProfileSerializer.Deserialize(bytes, out serializedProfile);
		// Only the failure statuses are handled here. Both of them replace the profile with a
		// fresh one, while any other status keeps what Deserialize produced.
		switch(status)
		{
			case ProfileSerializer.DeSerializationStatus.StreamNotAvailable:
			case ProfileSerializer.DeSerializationStatus.Exception:

			Debug.LogError("Deserializing persistent profile failed! Creating new Profile.");
			serializedProfile = CreateInitialProfile();
			Write();
			break;

			case ProfileSerializer.DeSerializationStatus.HeaderMismatch:
			Debug.Log("Profile Header Version is no longer allowed! Creating new Profile.");
			serializedProfile = CreateInitialProfile();
			Write();
			break;
		}
	}

	SerializedProfile CreateInitialProfile()
	{
		SerializedProfile profile = new SerializedProfile();

		// Only premium and energy are set from configuration; every other field keeps the defaults
		// of SerializedProfile.
		profile.serializedResources.premium1.Set(configuration.initialPremium);
		profile.serializedEnergy.energy.Set(configuration.initialEnergy);

		return profile;
	}

	public void Write()
	{
		if (!initialized)
		{
			return;
		}

		byte[] bytes;
		ProfileSerializer.DeSerializationStatus status = ProfileSerializer.Serialize(serializedProfile, out bytes);

		// If serialization fails, nothing is written, so the profile already in storage stays in
		// place.
		if(status == ProfileSerializer.DeSerializationStatus.Success)
		{
			ProfileStorage.Write(bytes);
		}
		else
		{
			Debug.LogError("Error Serializing Profile!");
		}
	}

	void OnApplicationQuit()
	{
		Write();
	}

	void OnApplicationPause()
	{
		Write();
	}
}
