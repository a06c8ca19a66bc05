/*
 * Checks energy regeneration, which is driven by EnergyProfile.energyTimestamp. Each test spends
 * energy, moves the timestamp back or forward, and runs one frame so the manager applies the
 * elapsed time. Full energy is 30 and a fresh game has 10 premium, which is what the refill test
 * builds on.
 */
using System;
using UnityEngine.StandIn;
using Xunit;

public class EnergyTests : GameTest
{
    private EnergyManager Energy { get { return EnergyManager.instance; } }

    /// <summary>
    /// UseEnergy is called unforced, so the helper also asserts that the spend was allowed.
    /// </summary>
    private void Spend(int energy)
    {
        Assert.True(Energy.UseEnergy(energy, false, GameTracker.ResourceLocation.LevelStart));
    }

    [Fact]
    public void EnergyComesBackOnePerRegenerationPeriodUpToTheMaximum()
    {
        Play("wait 1");
        int period = Configuration.instance.standardEnergyRegenerationSeconds;
        // 30 - 25 = 5.
        Spend(25);
        Assert.Equal(5, Energy.energy);

        // 2.5 periods back gives two whole units (5 + 2 = 7). The timestamp then advances by only
        // those two periods, so the half period already counted is kept; the range allows five
        // seconds for the test's own run time.
        EnergyProfile.instance.energyTimestamp = DateTime.UtcNow.AddSeconds(-2.5 * period);
        Player.Frame();
        Assert.Equal(7, Energy.energy);
        Assert.InRange((DateTime.UtcNow - EnergyProfile.instance.energyTimestamp).TotalSeconds, 0.5 * period - 5, 0.5 * period + 5);

        // A hundred periods would pass the maximum, so the energy stops at the cap.
        EnergyProfile.instance.energyTimestamp = DateTime.UtcNow.AddSeconds(-100.0 * period);
        Player.Frame();
        Assert.Equal(Energy.maximumEnergy, Energy.energy);
    }

    [Fact]
    public void ATimestampInTheFutureStartsTheCountdownAgain()
    {
        Play("wait 1");
        Spend(25);

        // A timestamp an hour ahead is logged as a cheat, adds no energy, and is pulled back to no
        // later than now.
        EnergyProfile.instance.energyTimestamp = DateTime.UtcNow.AddHours(1);
        Player.Frame();

        Assert.Contains("TimeStamp in future! Cheat!", Output);
        Assert.Equal(5, Energy.energy);
        Assert.True(EnergyProfile.instance.energyTimestamp <= DateTime.UtcNow);
    }

    [Fact]
    public void SpendingMoreEnergyThanThereIsFailsAndKeepsTheEnergyUnlessForcedWhichEmptiesIt()
    {
        Play("wait 1");
        // 31 is more than the 30 there is: unforced the spend fails, and forced it empties the
        // energy instead of going below zero.
        Assert.False(Energy.UseEnergy(31, false, GameTracker.ResourceLocation.LevelStart));
        Assert.Equal(30, Energy.energy);

        Assert.True(Energy.UseEnergy(31, true, GameTracker.ResourceLocation.LevelStart));
        Assert.Equal(0, Energy.energy);
    }

    [Fact]
    public void RefillingEnergyCostsCoinsOrOpensTheCoinsShop()
    {
        Play("wait 1");
        Spend(25);
        // With only 10 premium the refill cannot be paid, so the coins shop opens and the energy
        // stays at 5.
        string output = Play("click RefillEnergyButton", "screen");
        Assert.Contains("Windows=CoinsShop", output);
        Assert.Equal(5, Energy.energy);

        PremiumProfile.instance.IncreasePremium(100, GameTracker.ResourceLocation.CheatGuiSource);
        output = Play("click RefillEnergyButton", "screen");

        Assert.Equal(Energy.maximumEnergy, Energy.energy);
        // 10 + 100 - 60 left means the refill cost 50.
        Assert.Contains("CurPremiumText: \"60\"", output);
    }
}
