/**
 * Manages the current amount of energy of the player and if the level should be started.
 **/
using System;
using TordeRel;
using CheatGui = TordeRel.CheatGui;
using Assets.Code;
using UnityEngine;
using Gameplay;
using EventSystems;

public class EnergyManager : SingletonInitializationBehaviour<EnergyManager>
{
    EnergyProfile energyProfile;

    /**
     * The current amount of energy
     **/
    [CheatGui.CheatGuiDisplayable(true,true)]
    public int energy
    {
        get
        {
            return energyProfile.energy;
        }
    }

    public int timeTillNextFreeEnergyInSeconds
    {
        get
        {
            // -1 signals that no refill is pending because energy is at or above the maximum.
            if (energyProfile.energy >= energyProfile.maximumEnergy)
                return -1;
            // Clamped at 0 so a period that has run out but is not yet credited never shows a
            // negative countdown.
            return Mathf.Max(energyRegenerationDurationInSeconds - currentTimeSinceEnergyModificationInSeconds, 0);
        }
    }


    public bool IsMaxEnergyBonusShopPackageBought()
    {
        return energyProfile.maxEnergyBonusShopPackageBought;
    }

    public void BuyMaxEnergyBonusShopPackage()
    {
        energyProfile.maxEnergyBonusShopPackageBought = true;

        // Update view
        SetChanged();
    }


    public float percentTimeTillNextEnergy
    {
        get
        {
            if (IsEnergyFull())
                return 1f;
            // Fraction of the current period already elapsed. Example: a 300 s period with 120 s
            // remaining gives 0.6.
            return (float)(energyRegenerationDurationInSeconds - timeTillNextFreeEnergyInSeconds) / energyRegenerationDurationInSeconds;
        }
    }

    public string timeTillNextFreeEnergyAsFormatedString
    {
        get
        {
            return GetTimeString(timeTillNextFreeEnergyInSeconds);
        }
    }

    /**
     * The maximum amount of energy.
     **/
    public int maximumEnergy
    {
        get
        {
            return energyProfile.maximumEnergy;
        }
    }


    /**
     * The amount of seconds is takes to get an free energy.
     **/
    public int energyRegenerationDurationInSeconds
    {
        get
        {
            return Configuration.instance.standardEnergyRegenerationSeconds;
        }
    }

    private int currentTimeSinceEnergyModificationInSeconds
    {
        get
        {
            // Returns -1 at or above the maximum, so callers dividing this value get zero or a
            // negative number instead of a refill.
            if (energyProfile.energy >= energyProfile.maximumEnergy)
                return -1;
            TimeSpan difference = DateTime.UtcNow - energyProfile.energyTimestamp;
            // A timestamp in the future is reset to now, so the countdown restarts instead of
            // going negative.
            if (difference.TotalSeconds<0)
            {
                Debug.Log("TimeStamp in future! Cheat!");
                energyProfile.energyTimestamp = DateTime.UtcNow;
                return 0;
            }
           
            return (int)difference.TotalSeconds;
        }
    }




    /**
     * Initializes the energy manager.
     **/
    protected override System.Collections.IEnumerable AwakeEx()
    {
        // The profile must be resolved before the refill, which reads it for the time spent
        // offline.
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref energyProfile));
        RecalcEnergyOverTime();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (HasChanged(energyProfile))
        {
            SetChanged();
        }
    }
    private void RecalcEnergyOverTime()
    {
        // Whole regeneration periods elapsed, capped by the room left below the maximum. Example:
        // 250 s elapsed with a 100 s period and room for 5 gives 2; with room for 1 it gives 1.
        int energyToAdd = Mathf.Min(currentTimeSinceEnergyModificationInSeconds / energyRegenerationDurationInSeconds, energyProfile.maximumEnergy - energyProfile.energy);
        // A negative result means either energy already exceeds the maximum or the elapsed time is
        // -1; resetting the timestamp and recomputing gives a non-negative count while energy is
        // below the maximum.
        if (energyToAdd < 0) // likely caused by systemtimeskiping. set new timestamp
        {
            energyProfile.energyTimestamp = DateTime.UtcNow;
            energyToAdd = Mathf.Min(currentTimeSinceEnergyModificationInSeconds / energyRegenerationDurationInSeconds, energyProfile.maximumEnergy - energyProfile.energy);
        }

        if (energyToAdd > 0)
        {
            // Read before the increase, since the elapsed time reads -1 once energy reaches the
            // maximum.
            int elapsedSeconds = currentTimeSinceEnergyModificationInSeconds;
            energyProfile.IncreaseEnergy(energyToAdd, true, GameTracker.ResourceLocation.TimedEnergyRefill);
            // Keeps the leftover part of the current period so partial progress is not lost.
            // Example: 250 s elapsed with a 100 s period sets the timestamp 50 s in the past.
            energyProfile.energyTimestamp = DateTime.UtcNow.AddSeconds(-(elapsedSeconds % energyRegenerationDurationInSeconds));
            energyToAdd = 0;

            // Update view
            SetChanged();
        }
    }

    
    /// <summary>
    /// Checks if a new energy increase should be tick in.
    /// </summary>
    private void Update()
    {
        // Runs every frame, but only while below the maximum; the refill itself decides if a full
        // period has passed.
        if (!IsEnergyFull())
            RecalcEnergyOverTime();
    }

    /// <summary>
    /// Checks if the player has enough energy to play x games.
    /// </summary>
    /// <param name="x">The amount of games that should be playable.</param>
    /// <returns>True if there is enough energy available to play X games, false if not.</returns>
    public bool HasEnergy(int x)
    {
        return energy >= x;
    }

    /// <summary>
    /// Removes the x energy from the saved energy pool
    /// </summary>
    /// <param name="x">The amount of energy that should be removed</param>
    /// <returns>True if operation was successful and there has been enough energy available to subtract x, false if operation was not possible</returns>
    public bool UseEnergy(int x, bool forceDecrease, GameTracker.ResourceLocation resourceLocation)
    {
        // Spending zero always succeeds and does not trigger a view update.
        if (x == 0)
            return true;

        if (energyProfile.DecreaseEnergy(x, forceDecrease, resourceLocation))
        {
            // Update view
            SetChanged();
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsEnergyFull()
    {
        return energyProfile.energy >= energyProfile.maximumEnergy;
    }

    /// <summary>
    /// Adds an amount of energy to the current energy pool.
    /// </summary>
    /// <param name="x">The amount of energy that should be added.</param>
    public void IncreaseCustomAmountEnergy(int x, GameTracker.ResourceLocation resourceLocation)
    {
        energyProfile.IncreaseEnergy(x, false, resourceLocation);

        // Update view
        SetChanged();
    }

    /// <summary>
    /// Seconds are converted to milliseconds for the formatter; the -1 "full" value is passed
    /// through as given.
    /// </summary>
    public static string GetTimeString(float sec)
    {
        return StringFormatFunctions.getTimeStringForce0Values(sec * 1000.0f, 2, false, true, true);
    }



    public void CollectMaxEnergyPlus1Package(GameTracker.ResourceLocation resourceLocation)
    {
        // Unlike the other changes, this does not call SetChanged here; views update only when the
        // profile reports its own change.
        energyProfile.MaxEnergyPlus1PackageCollected();
    }

#region cheats
    // This testing region can be used to test and cheat prior to the compelte implementation of the level content.
    [CheatGui.CheatGuiCustomContent]
    CheatGui.Cursor DrawValueButtons(CheatGui.Cursor cursor, bool isRenderPass)
    {
        int[] vals = {1, 10, 30};

        for (int i = 0; i < vals.Length; i++)
        {
            Rect r = cursor.Allocate(CheatGui.CheatGui.buttonHeight);
            // Each row is split in half, with minus on the left and plus on the right.
            r.width /= 2;
            if (isRenderPass)
            {
                int val = vals[i];
                string sval = val.ToString();
                if (GUI.Button(r, "-" + sval, CheatGui.CheatGui.buttonStyle))
                {
                    // Forced, so the cheat can remove energy even when the balance is short.
                    UseEnergy(val, true, GameTracker.ResourceLocation.CheatGuiSink);
                }
                r.x += r.width;
                if (GUI.Button(r, "+" + sval, CheatGui.CheatGui.buttonStyle))
                {
                    IncreaseCustomAmountEnergy(val, GameTracker.ResourceLocation.CheatGuiSource);
                }
            }
        }

        return cursor;
    }
#endregion

}
