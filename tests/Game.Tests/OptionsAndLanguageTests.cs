/*
 * Tests of saved options and language choice. Volumes and the notification toggle are set through
 * the UI and checked after Restart in both the audio log and the controls. The phone locale set
 * before start decides the first language until another one is chosen.
 */
using UnityEngine.StandIn;
using Xunit;

public class OptionsAndLanguageTests : GameTest
{
    [Fact]
    public void VolumesAndNotificationsAreSavedAndShownOnTheNextStart()
    {
        Play("wait 1", "slide MusicVolumeSlider 0.3", "slide EffectVolumeSlider 0.6", "click ShowNotificationsToggle");
        Assert.Equal(0.3f, OptionsProfile.instance.musicVolume);
        Assert.False(OptionsProfile.instance.showNotifications);

        // Only text after the restart is searched, so the values must come from the saved options
        // rather than the first run's log.
        int from = Output.Length;
        Restart();
        string output = Play("wait 1", "screen").Substring(from);

        Assert.Contains("[Audio] category Music volume 0.3", output);
        Assert.Contains("[Audio] category SFX volume 0.6", output);
        Assert.Contains("MusicVolumeSlider [0.3]", output);
        Assert.Contains("EffectVolumeSlider [0.6]", output);
        Assert.Contains("ShowNotificationsToggle [off]", output);
    }

    [Fact]
    public void ThePhonesLanguageIsTakenUntilAnotherIsChosenAndSaved()
    {
        // The locale is set before the first Play, so the start reads German. The finally block
        // restores en_US and the build flag so later tests are not affected.
        AndroidPhone.Locale = "de_DE";
        try
        {
            Scenes.TesterBuild = true;
            string output = Play("wait 1", "screen");
            Assert.Contains("EnergyHeader: \"Energie\"", output);
            Assert.Contains("SystemLanguage=German", output);

            // The choice made in the cheat panel's selector is saved, so after Restart the German
            // locale no longer applies.
            output = Play("click CheatGuiButton", "click LanguageSelector", "click English", "screen");
            Assert.Contains("EnergyHeader: \"Energy\"", output);

            Restart();
            output = Play("wait 1", "screen");
            Assert.Contains("EnergyHeader: \"Energy\"", output);
        }
        finally
        {
            AndroidPhone.Locale = "en_US";
            Scenes.TesterBuild = false;
        }
    }

    [Fact]
    public void AnExplicitLanguageComesFirstAndOneWithoutATableFallsBackToEnglish()
    {
        // French has no table, so the start logs that it is missing and falls back to English.
        AndroidPhone.Locale = "fr_FR";
        try
        {
            string output = Play("wait 1", "screen");
            Assert.Contains("Language implementation not found: French", output);
            Assert.Contains("EnergyHeader: \"Energy\"", output);

            var selector = UnityEngine.Object.FindObjectOfType<LanguageSelector>();
            // Setting the selector's language and calling SetLanguage overrides the locale at
            // once.
            selector.setToLanguage = "German";
            selector.SetLanguage();
            Assert.Contains("EnergyHeader: \"Energie\"", Play("screen"));
        }
        finally
        {
            AndroidPhone.Locale = "en_US";
        }
    }
}
