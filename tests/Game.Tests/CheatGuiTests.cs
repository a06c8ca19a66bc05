/*
 * Drives the cheat panel through typed lines and checks both the printed screens and the
 * singletons behind them. Each tester-build test turns Scenes.TesterBuild on before the first Play
 * launches the game, and turns it off in finally so a failing assertion cannot leave the panel
 * enabled for a later test. The last test leaves the flag off and checks that the panel never
 * appears. Play returns the whole log so far, so assertions either look for text that only a later
 * step can print or cut the log down to its last part.
 */
using System;
using System.Globalization;
using Xunit;

public class CheatGuiTests : GameTest
{
    [Fact]
    public void InATestersBuildThePanelShowsTheProfileAndRunsItsCheats()
    {
        Scenes.TesterBuild = true;
        try
        {
            // The profile starts with the unlimited-checkpoints package unbought, so its toggle
            // shows as unticked.
            string output = Play("wait 1", "click CheatGuiButton", "click Profile", "screen");
            Assert.Contains("GUI Toggle [ ]: unlimitedCheckpointsShopPackageBought", output);

            // Output keeps growing across calls, so the ticked label asserted next can only come
            // from the screen printed after this click.
            output = Play("click ToggleUnlimitedCheckPoint", "screen");

            Assert.Contains("GUI Toggle [x]: unlimitedCheckpointsShopPackageBought", output);
            // The label alone could be stale; this checks that the click reached the profile field
            // itself.
            Assert.True(Profile.instance.unlimitedCheckpointsShopPackageBought);
        }
        finally
        {
            Scenes.TesterBuild = false;
        }
    }

    [Fact]
    public void TypedGemsShowAtOnceAndAShownUtcTimestamp11MinutesBackRegainsTwoEnergyOnABerlinClock()
    {
        // The time zone is read from TZ once its cache is cleared; the panel shows and reads times in UTC.
        string timeZone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
        TimeZoneInfo.ClearCachedData();
        Scenes.TesterBuild = true;
        try
        {
            // Energy starts at 30, so the two -10 clicks leave 30 - 10 - 10 = 10 before the
            // timestamp is typed.
            string output = Play("wait 1", "click CheatGuiButton", "click PremiumProfile", "type PremiumProfile.premium1 777",
                "screen", "click EnergyManager", "click -10", "click -10", "click EnergyProfile");
            Assert.Contains("CurPremiumText: \"777\"", output);
            Assert.Equal(10, EnergyManager.instance.energy);

            // The timestamp is written in UTC with the invariant culture, as the panel reads it.
            // With the clock on Berlin rather than UTC, reading the text as local time would shift
            // it by the zone's offset and change the count. The half-second wait lets a frame
            // apply the regeneration: 10 + 2 = 12.
            Play("type EnergyProfile.energyTimestamp " + DateTime.UtcNow.AddMinutes(-11).ToString(CultureInfo.InvariantCulture), "wait 0.5");
            Assert.Equal(12, EnergyManager.instance.energy);
        }
        finally
        {
            // A null value removes TZ again, and clearing the cache makes later tests read the
            // restored zone.
            Environment.SetEnvironmentVariable("TZ", timeZone);
            TimeZoneInfo.ClearCachedData();
            Scenes.TesterBuild = false;
        }
    }

    [Fact]
    public void ASavegameChosenInThePanelRestartsSceneZeroWithItAndTheShopStaysValid()
    {
        Scenes.TesterBuild = true;
        try
        {
            // Choosing a savegame restarts scene 0 on it, and the two-second wait lets the main
            // menu load before the keys shop opens.
            string output = Play("wait 1", "click CheatGuiButton", "click CheatSavegames", "click FirstLevelWon", "wait 2",
                "click BuyKeysButton", "screen");
            Assert.Contains("CurKeysCountText: \"2\"", output);
            Assert.Contains("IAPPackageCostText: \"1,99 €\"", output);
            // The first "IAP" anywhere in the log must be the package's own line, so nothing about
            // IAP was printed before the shop showed its package.
            Assert.DoesNotContain("IAP", output.Substring(0, output.IndexOf("IAPPackage")));

            output = Play("key Escape", "click CheatGuiButton", "click CheatSavegames", "click NewPlayer", "wait 2", "screen");
            // Earlier screens in the log still show two keys, so only the text from the last
            // printed main menu is checked.
            Assert.Contains("CurKeysCountText: \"0\"", output.Substring(output.LastIndexOf("== MainMenu")));
        }
        finally
        {
            Scenes.TesterBuild = false;
        }
    }

    [Fact]
    public void InAPlayersBuildThereIsNoPanel()
    {
        // TesterBuild is false here, so clicking the missing button does nothing and the screen
        // shows neither the button nor the panel's Close button.
        string output = Play("wait 1", "click CheatGuiButton", "screen");

        Assert.DoesNotContain("CheatGuiButton [button]", output);
        Assert.DoesNotContain("GUI Button: Close", output);
    }
}
