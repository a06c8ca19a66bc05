/*
 * Checks the premium balance, the keys and the statistics that spending updates. A fresh game
 * starts with 10 premium and no keys. Too little premium sends the key purchase to the coins shop,
 * and an overdraft or a negative amount throws and leaves both balances as they were.
 */
using System;
using Xunit;

public class CoinsAndKeysTests : GameTest
{
    [Fact]
    public void KeysAreBoughtWithCoinsWhenThereAreEnough()
    {
        // The starting 10 premium is not enough for keys, so the coins shop opens and no keys are
        // added.
        string output = Play("wait 1", "click BuyKeysButton", "screen");
        Assert.Contains("Windows=CoinsShop", output);
        Assert.Contains("CurKeysCountText: \"0\"", output);

        PremiumProfile.instance.IncreasePremium(100, GameTracker.ResourceLocation.CheatGuiSource);
        // 10 + 100 = 110 premium; the purchase leaves 10, so three keys cost 100.
        output = Play("click BuyKeysButton", "screen");

        Assert.Contains("CurPremiumText: \"10\"", output);
        Assert.Contains("CurKeysCountText: \"3\"", output);
        Assert.Equal(1, StatisticsProfile.instance.totalTimesPremiumUsedForKeys);
    }

    [Fact]
    public void SpendingMoreThanThereIsThrowsAndKeepsTheBalance()
    {
        Play("wait 1");

        // 11 is one more than the starting balance of 10.
        Assert.Throws<InvalidOperationException>(() => PremiumProfile.instance.DecreasePremium(11, GameTracker.ResourceLocation.KeysStore));
        Assert.Throws<InvalidOperationException>(() => KeysProfile.instance.DecreaseKeys(1, GameTracker.ResourceLocation.KeysStore));
        // A negative increase is rejected as an argument error rather than as an overdraft.
        Assert.Throws<ArgumentException>(() => PremiumProfile.instance.IncreasePremium(-1, GameTracker.ResourceLocation.KeysStore));
        Assert.Equal(10, PremiumProfile.instance.premium1);
        Assert.Equal(0, KeysProfile.instance.keys);
    }

    [Fact]
    public void GatheredJelliesAreCountedInTheStatistics()
    {
        Play("wait 1");
        var playerLevels = UnityEngine.Object.FindObjectOfType<PlayerLevelManager>();

        playerLevels.AddJellies(4);
        playerLevels.AddJellies(3);

        Assert.Equal(7, StatisticsProfile.instance.allJellies);
    }
}
