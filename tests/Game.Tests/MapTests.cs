/*
 * Tests of the map screen. Each test sets progress through Domain.MarkDone or trophy collection,
 * clicks map nodes by name through Next, and checks the selected target, the open window and the
 * unlock state. Level nodes, a trophy barrier, a reward chest, a locked level, a second map
 * synchronisation and the placement of a lone target on its path are covered.
 */
using Xunit;

public class MapTests : DomainTest
{
    [Fact]
    public void SelectingAnUnlockedLevelNodeSelectsItAndOpensItsWindow()
    {
        Play("wait 1", "click CloseStoryButton");

        string output = Next("click Level_01", "wait 1", "screen");

        Assert.Same(Domain.Target("Level_01"), TargetManager.instance.SelectedTarget);
        Assert.Contains("Windows=LevelInfoWindow", output);
        Assert.Contains("LevelInfoSetter: \"Level 1\"", output);
        Assert.Contains("LevelStartEnergyText: \"2\"", output);
        Assert.Contains("SetTrophyText: \"45.00s\"", output);
        // Level_01's window shows its number, an energy cost of 2, a 45 s time target and one
        // secret.
        Assert.Contains("LevelSecretCounterText: \"0/1\"", output);
    }

    [Fact]
    public void ABarrierOpensOnlyOnceTheCollectedTrophiesReachItsCost()
    {
        Play("wait 1");
        Domain.MarkDone("Intro", "Level_01", "Level_02", "Reward_01", "Level_03");
        // Five trophies; Barrier_01 costs six.
        foreach (var level in new[] { "Level_01", "Level_02" })
            for (int id = 1; id <= 2; id++)
                TargetProfile.instance.SetTrophyCollected(Domain.Level(level), Domain.Level(level).trophies[id - 1]);
        // Two trophies each from Level_01 and Level_02, plus this one from Level_03, make five.
        TargetProfile.instance.SetTrophyCollected(Domain.Level("Level_03"), Domain.Level("Level_03").trophies[0]);

        string output = Next("click Barrier_01", "wait 1");
        // At five of six trophies the barrier can't be clicked, and Level_04 stays locked.
        Assert.Contains("'Barrier_01' is not interactable", output);
        Assert.False(Domain.Target("Barrier_01").IsTargetDone());
        Assert.False(Domain.Target("Level_04").IsTargetUnlocked());

        // The sixth trophy meets the cost, so the barrier opens, unlocks Level_04 and selects it.
        TargetProfile.instance.SetTrophyCollected(Domain.Level("Level_03"), Domain.Level("Level_03").trophies[1]);
        output = Next("screen", "click Barrier_01", "wait 1", "screen");

        Assert.Contains("EnoughTrophies: \"enough trophies\"", output);
        Assert.True(Domain.Target("Barrier_01").IsTargetDone());
        Assert.True(Domain.Target("Level_04").IsTargetUnlocked());
        Assert.Same(Domain.Target("Level_04"), TargetManager.instance.SelectedTarget);
        Assert.Contains("Done: \"open\"", output);
    }

    [Fact]
    public void ARewardNodeGrantsItsRewardOnceAndShowsItInTheRewardWindow()
    {
        Play("wait 1");
        Domain.MarkDone("Intro", "Level_01", "Level_02");

        // Once Intro, Level_01 and Level_02 are done, the chest grants 3 keys from 0 and shows
        // them in the reward window.
        string output = Next("click RewardChest", "wait 0.5", "screen");

        Assert.Contains("Windows=RewardWindow", output);
        Assert.Contains("RewardHeaderText: \"Keys\"", output);
        Assert.Contains("RewardTextSetter: \"3\"", output);
        Assert.Contains("CurKeysCountText: \"3\"", output);

        // A second click after the window closes finds the chest opened with no button left, and
        // the keys stay at 3, so the reward is not granted twice.
        output = Next("click CloseRewardWindowButton", "click RewardChest", "wait 0.5", "screen");
        Assert.Contains("Opened: \"opened\"", output);
        Assert.DoesNotContain("RewardChest [button]", output);
        Assert.Equal(3, KeysProfile.instance.keys);
    }

    [Fact]
    public void ALockedLevelRefusesToStart()
    {
        string output = Next("wait 1", "click CloseStoryButton", "click Level_02");
        Assert.Contains("'Level_02' is not interactable", output);

        // Selected anyway (as the cheat panel or a deep link could), its window's enter button refuses it.
        TargetManager.instance.SetSelectedTarget(Domain.Target("Level_02"), true);
        // The enter button logs an error and the game stays on MainMenu without loading
        // QuickLoadingScene.
        output = Next("wait 1", "click CanvasEnterLevelButton", "wait 1", "screen");

        Assert.Contains("Error: Level is not Unlocked!", output);
        Assert.DoesNotContain("== QuickLoadingScene", output);
        Assert.Contains("== MainMenu", output);
    }

    [Fact]
    public void ASecondSyncOfTheMapKeepsItsNodesInPlace()
    {
        Play("wait 1");
        var creator = UnityEngine.Object.FindObjectOfType<LevelButtonsCreator>();
        // The position is read before a second synchronisation and compared with the one read
        // after it reaches SyncState Done.
        var placed = creator.getWorldPositionOfLevel(Domain.Target("Level_02"));

        creator.StartSyncronization();
        Play("wait 0.5");

        Assert.Equal(TordeRel.Coroutines.CustomCoroutines.SyncState.Done, creator.SyncState);
        Assert.Equal(placed, creator.getWorldPositionOfLevel(Domain.Target("Level_02")));
    }

    [Fact]
    public void ThePathsOnlyTargetSitsOnThePathAtItsBias()
    {
        Launch();
        // Frames advance one at a time until MainMenu is active. The path names are then changed
        // before the one-second wait after which the node's position is read.
        while (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "MainMenu")
            UnityEngine.StandIn.Player.Frame();
        // Bonus_02 (bias 0.5) alone on Path_Bonus, from (200, 1400) to (200, 2000).
        Domain.Target("Bonus_Intro").pathName = "Path_Core";
        Domain.Target("Bonus_01").pathName = "Path_Core";

        Play("wait 1");
        var placed = UnityEngine.Object.FindObjectOfType<LevelButtonsCreator>().getWorldPositionOfLevel(Domain.Target("Bonus_02"));
        // A bias of 0.5 between y 1400 and 2000 gives 1400 + 0.5 × 600 = 1700, with x fixed at
        // 200.
        Assert.Equal(new UnityEngine.Vector2(200f, 1700f), placed);
    }
}
