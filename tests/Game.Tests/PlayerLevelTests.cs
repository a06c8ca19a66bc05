/*
 * Tests of player experience. Jellies added through PlayerLevelManager fill the current level's
 * bar, and reaching a threshold raises the level, carries the rest over and shows that level's
 * reward.
 */
using Xunit;

public class PlayerLevelTests : DomainTest
{
    [Fact]
    public void JelliesAddExperienceAndTheLevelRisesAtTheTablesThresholdGrantingItsReward()
    {
        Play("wait 1", "click CloseStoryButton");
        var xp = PlayerLevelManager.instance;

        // 49 of the 50-jelly threshold leaves level 1 one jelly short. The next jelly raises it to
        // level 2, resets the bar to 0/100 and grants 5 energy, taking 30 to 35.
        xp.AddJellies(49);
        string output = Next("wait 0.5", "screen");
        Assert.Contains("PlayerLevelText: \"1\"", output);
        Assert.Contains("PlayerJelliesText: \"49/50\"", output);
        Assert.Contains("PlayerLevelInfoText: \"1 more jellies to level 2\"", output);

        xp.AddJellies(1);
        output = Next("wait 0.5", "screen");
        Assert.Contains("PlayerLevelText: \"2\"", output);
        Assert.Contains("PlayerJelliesText: \"0/100\"", output);
        Assert.Contains("RewardHeaderText: \"Energy\"", output);
        Assert.Contains("RewardTextSetter: \"5\"", output);
        Assert.Contains("PlayerLevelFromRewardDataText: \"2\"", output);
        Assert.Contains("CurEnergyText: \"35\"", output);
    }

    [Fact]
    public void ExperienceCarriesOverSeveralLevelsAndIsDroppedAtTheLastLevel()
    {
        Play("wait 1");
        var xp = PlayerLevelManager.instance;

        // Of 180 jellies, 50 reach level 2, 100 reach level 3 and 30 stay on the bar.
        xp.AddJellies(50 + 100 + 30);
        Assert.Equal(3, xp.GetPlayerLevel());
        Assert.Equal(30, xp.GetCollectedJelliesThisLevel());

        // A huge amount stops at level 6, the last, where leftover jellies are dropped to 0.
        xp.AddJellies(10000);
        Assert.True(xp.IsMaxLevel());
        Assert.Equal(6, xp.GetPlayerLevel());
        Assert.Equal(0, xp.GetCollectedJelliesThisLevel());

        // The five level rewards come one after the other, each in the reward window.
        for (int i = 0; i < 5; i++)
            Play("wait 0.2", "click CloseRewardWindowButton");
        // A new profile starts with 10 coins, so the five level rewards add 10 coins, 2 keys and
        // character 4.
        Assert.Equal(10 + 10, PremiumProfile.instance.premium1);
        Assert.Equal(2, KeysProfile.instance.keys);
        Assert.True(CharacterManager.instance.GetCharacter(4).IsUnlocked);
        Assert.Empty(Profile.instance.serializedProfile.ungatheredRewards);
    }
}
