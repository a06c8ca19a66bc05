/*
 * Tracks the player's energy in the serialized profile as a stored value, a timestamp and two
 * sources of extra capacity. IncreaseEnergy and DecreaseEnergy write the new value and raise
 * EnergyOffset with the signed delta. They also report the absolute change to GameTracker and call
 * SetChanged. AwakeEx must finish first, because it wires the serialized data and the tracker and
 * reports the starting energy.
 */
using System;
using System.Collections;
using TordeRel;
using TordeRel.CheatGui;
using UnityEngine;

[ExecuteInEditMode]
public class EnergyProfile : SingletonInitializationBehaviour<EnergyProfile>
{
	[NonSerialized]
	private SerializedEnergy serializedEnergy;

	private GameTracker gameTracker;

	[CheatGuiDisplayable(true, true)]
	public int energy
	{
		get
		{
			int result = 0;
			if (serializedEnergy.energy.Get(ref result))
			{
				return result;
			}
			return 0;
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int maximumEnergy
	{
		get
		{
			// Example: a base of 5, two collected +1 packages and a bought shop package worth 3
			// give a maximum of 10.
			return Configuration.instance.maximumBaseEnergy + collectedMaxEnergyPlus1Packages + ((!maxEnergyBonusShopPackageBought) ? 0 : Configuration.instance.energyShopBoostPackageValue);
		}
	}

	[CheatGuiDisplayable(true, true)]
	public DateTime energyTimestamp
	{
		get
		{
			return DateTime.FromBinary(serializedEnergy.energyTimestamp);
		}
		set
		{
			// The value is converted to UTC before ToBinary, so the getter returns a UTC-kind
			// DateTime.
			serializedEnergy.energyTimestamp = value.ToUniversalTime().ToBinary();
			SetChanged();
		}
	}

	public event Profile.OffsetHandler EnergyOffset;

	protected override IEnumerable AwakeEx()
	{
		Profile profile = null;
		yield return WaitAll(base.AwakeEx(), GetService(ref profile), GetService(ref gameTracker));
		serializedEnergy = profile.serializedProfile.serializedEnergy;
		gameTracker.TrackInitialEnergy(energy);
	}

	private int collectedMaxEnergyPlus1Packages
	{
		get
		{
			int result = 0;
			serializedEnergy.collectedMaxEnergyPlus1Packages.Get(ref result);
			return result;
		}
		set
		{
			serializedEnergy.collectedMaxEnergyPlus1Packages.Set(value);
			SetChanged();
		}
	}

	public void MaxEnergyPlus1PackageCollected()
	{
		// Goes through the setter, so the new count is stored and SetChanged runs.
		collectedMaxEnergyPlus1Packages++;
	}

	public bool maxEnergyBonusShopPackageBought
	{
		get
		{
			bool result = false;
			serializedEnergy.maxEnergyBonusShopPackageBought.Get(ref result);
			return result;
		}
		set
		{
			serializedEnergy.maxEnergyBonusShopPackageBought.Set(value);
		}
	}

	public void IncreaseEnergy(int amount, bool clampToMax, GameTracker.ResourceLocation resourceLocation)
	{
		if (amount != 0)
		{
			if (amount < 0)
			{
				throw new ArgumentException();
			}
			int oldEnergy = energy;
			// Example: with energy 8, maximum 10 and amount 5, clamping gives 10 and a delta of 2,
			// while no clamping gives 13 and lets energy pass the maximum.
			int newEnergy = (!clampToMax) ? (energy + amount) : Mathf.Min(energy + amount, maximumEnergy);
			// When clamping and already at or above the maximum, newEnergy is not larger, so
			// nothing is written, raised or tracked.
			if (newEnergy > oldEnergy)
			{
				serializedEnergy.energy.Set(newEnergy);
				int delta = newEnergy - oldEnergy;
				if (this.EnergyOffset != null)
				{
					this.EnergyOffset(delta);
				}
				gameTracker.TrackResourceReceived(GameTracker.ResourceType.Energy, delta, resourceLocation);
				SetChanged();
			}
		}
	}

	public bool DecreaseEnergy(int amount, bool forceDecrease, GameTracker.ResourceLocation resourceLocation)
	{
		// Overspending is refused below unless forced; a forced decrease stops at zero.
		if (amount == 0)
		{
			return false;
		}
		if (amount < 0)
		{
			throw new ArgumentException();
		}
		if (energy - amount < 0 && !forceDecrease)
		{
			return false;
		}
		// Compared against the energy before this decrease: dropping from at or above the maximum
		// restarts the timestamp before the new value is written.
		if (energy >= maximumEnergy)
		{
			energyTimestamp = DateTime.UtcNow;
		}
		int oldEnergy = energy;
		// Example with forceDecrease: energy 3 and amount 5 give 0, EnergyOffset receives -3 and
		// the tracker receives 3.
		int newEnergy = Mathf.Max(oldEnergy - amount, 0);
		serializedEnergy.energy.Set(newEnergy);
		int delta = newEnergy - oldEnergy;
		if (this.EnergyOffset != null)
		{
			this.EnergyOffset(delta);
		}
		gameTracker.TrackResourceSpent(GameTracker.ResourceType.Energy, Mathf.Abs(delta), resourceLocation);
		SetChanged();
		return true;
	}
}
