/*
 * Tests that a tip binding's value reaches its child text and its "new" badge, that the badge can
 * be inverted or held back by a delayer, and that the localizer falls back to English or to the
 * key. Each test builds its scene inside Load, drives it with SetImmediate and Player.Run, then
 * reads results through the Text and BadgeShown helpers.
 */
using System.Text;
using TordeRel;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class UiTests : GameTest
{
    private TipRootBinding tip;
    private IsNotificationNewVisibility newBadge;
    private VisibilityDelayer delayer;

    /// <summary>A tip with its text and a "new" badge under it, as the tips screen has them.</summary>
    private void LoadTip(bool invertBadge = false, float badgeDelay = 0f)
    {
        Load(() =>
        {
            Scenes.Serialize(Scenes.Add<ConfigurableLocalizer>("Localizer"), "localizationTable", Scenes.Data("Localization.csv"));
            tip = Scenes.Add<TipRootBinding>("Tip");
            Scenes.Add<TMPro.TextMeshProUGUI>("TipText", tip.transform).gameObject.AddComponent<SetTipText>();
            newBadge = Scenes.Add<IsNotificationNewVisibility>("NewBadge", tip.transform);
            Scenes.Add<TMPro.TextMeshProUGUI>("Badge", newBadge.transform).text = "NEW";
            Scenes.Serialize(newBadge, "invert", invertBadge);
            if (badgeDelay > 0)
            {
                delayer = Scenes.Add<VisibilityDelayer>("Delayer");
                delayer.delay = badgeDelay;
                // The badge waits on this delayer before it emerges, so its showing lags the tip
                // change by the delay.
                newBadge.servicesToWaitForBeforeEmerging.Add(new SyncIniResetSruct { behaviour = delayer, resetAndStart = true });
            }
        });
        Player.Run(0.1f);
    }

    /// <summary>
    /// Takes the first text under the tip, which is TipText because it is added before the badge's
    /// text.
    /// </summary>
    private string Text { get { return tip.GetComponentInChildren<TMPro.TextMeshProUGUI>().text; } }
    /// <summary>
    /// Reads the badge's first child, the NEW text, so this depends on that child order.
    /// </summary>
    private bool BadgeShown { get { return newBadge.transform.GetChild(0).gameObject.activeSelf; } }

    [Fact]
    public void ABindingsChangeReachesItsTextsAndVisibilities()
    {
        LoadTip();
        Assert.Equal("", Text);
        Assert.False(BadgeShown);

        // With false the badge shows and with true it hides; the invert test below flips both.
        tip.SetImmediate(new SerializedTip("LC_MapChest", false));
        Assert.Equal("Map chest", Text);
        Assert.True(BadgeShown);

        tip.SetImmediate(new SerializedTip("LC_Treasure", true));
        Assert.Equal("Treasure", Text);
        Assert.False(BadgeShown);
    }

    [Fact]
    public void AnInvertedVisibilityShowsWhenItsRuleSaysHide()
    {
        LoadTip(invertBadge: true);
        tip.SetImmediate(new SerializedTip("LC_MapChest", false));
        Assert.False(BadgeShown);
        tip.SetImmediate(new SerializedTip("LC_MapChest", true));
        Assert.True(BadgeShown);
    }

    [Fact]
    public void ADelayedVisibilityShowsOnlyAfterItsDelayerHasSynced()
    {
        LoadTip(badgeDelay: 0.5f);
        tip.SetImmediate(new SerializedTip("LC_MapChest", false));
        // 0.3 s is still short of the 0.5 s delay; after the next 0.3 s, 0.6 s in all, the badge
        // shows.
        Player.Run(0.3f);
        Assert.False(BadgeShown);
        Player.Run(0.3f);
        Assert.True(BadgeShown);
    }

    [Fact]
    public void AMissingTranslationFallsBackToEnglishAndAMissingKeyShowsTheKey()
    {
        ConfigurableLocalizer localizer = null;
        Load(() =>
        {
            localizer = Scenes.Add<ConfigurableLocalizer>("Localizer");
            // LC_A has an empty German cell, LC_B has both languages, and LC_X is absent.
            Scenes.Serialize(localizer, "localizationTable", new TextAsset(Encoding.UTF8.GetBytes("Key,English,German\nLC_A,Hello,\nLC_B,Bye,Tschuess\n")));
        });
        localizer.SetLanguage("German");

        Assert.Equal("Hello", localizer.Text("LC_A"));
        Assert.Equal("Tschuess", localizer.Text("LC_B"));
        Assert.Equal("LC_X", localizer.Text("LC_X"));
    }
}
