/*
 * Drives the character screens through command scripts and checks both the printed screen text and
 * the managers' state. Collecting a CHAR_ reward unlocks the matching character id, after which
 * the reward window, the new badge, the character art and the selection are followed step by step.
 * A restart then shows the selection holds. Further cases cover unlocking while the menu was
 * already opened once, and viewing a locked character without changing the selection.
 */
using Xunit;

public class CharacterTests : DomainTest
{
    [Fact]
    public void ACharacterRewardUnlocksAndHatchesItItIsNewUntilSeenAndSwappingSelectsItForGood()
    {
        Play("wait 1", "click CloseStoryButton");
        // The reward is collected straight in code rather than through the game's own flow, so the
        // assertions after it check what one collection alone causes.
        new Reward("CHAR_2").Collect(RewardManager.RewardContainerType.MapTreasure, GameTracker.ResourceLocation.RewardTarget);
        string output = Next("wait 0.5", "screen");

        Assert.Equal(SerializedCharacter.CharacterState.Unlocked, CharacterManager.instance.GetCharacter(2).CharacterState);
        Assert.Contains("RewardHeaderText: \"New character!\"", output);
        Assert.Contains("RewardTextSetter: \"Rocky\"", output);
        Assert.Contains("NewCharacter: \"new\"", output);

        output = Next("click CloseRewardWindowButton", "click CharacterButton", "click CompleteTutorialButton", "screen");
        Assert.Contains("NewCharacter: \"new character\"", output);
        Assert.Contains("RockyArt(Clone)", output);

        output = Next("click SwapToRocky", "screen");
        Assert.Contains("RockyArt(Clone)", output);
        Assert.Equal(2, CharacterProfile.instance.GetSelectedCharacterId());

        output = Next("click BackToMapButton", "screen");
        Assert.DoesNotContain("NewCharacter", output);

        // Restarting and waiting again shows the selection of character 2 outlasts the session
        // instead of staying only in memory.
        Restart();
        Play("wait 1");
        Assert.Same(CharacterManager.instance.GetCharacter(2), CharacterManager.instance.SelectedCharacter);
    }

    [Fact]
    public void ACharacterUnlockedWhileTheMenuIsUpShowsUnlockedOnTheCharacterScreen()
    {
        Play("wait 1", "click CloseStoryButton", "click CharacterButton", "click CompleteTutorialButton", "click BackToMapButton");
        new Reward("CHAR_4").Collect(RewardManager.RewardContainerType.LevelUp, GameTracker.ResourceLocation.LevelUp);
        string output = Next("wait 0.5", "click CloseRewardWindowButton", "click CharacterButton", "screen");

        // The pattern needs Nova's name followed directly by its unlocked entry, so another
        // character's unlocked label cannot satisfy it.
        Assert.Matches("\"Nova\"\\s+CharacterUnlocked\\s+Unlocked: \"unlocked\"", output);
    }

    [Fact]
    public void SwappingToALockedCharacterShowsItButKeepsTheSelection()
    {
        string output = Next("wait 1", "click CharacterButton", "click CompleteTutorialButton", "click SwapToFizz", "screen");

        Assert.Contains("FizzArt(Clone)", output);
        Assert.DoesNotContain("BlazeArt(Clone)", output);
        // Selection stays on character 1 while the viewed id becomes 3, so viewing and selecting
        // are kept apart for a locked character.
        Assert.Equal(1, CharacterProfile.instance.GetSelectedCharacterId());
        Assert.Equal(3, CharacterViewManager.FindObjectOfType<CharacterViewManager>().CurrentlyViewedCharacterId);
    }
}
