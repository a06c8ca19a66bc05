/*
 * Plays levels through typed lines and checks rewards, puzzle tiles, trophies and the level
 * objects. Each test enters a level and prefixes its route with the shared Start lines. The timing
 * of taps and waits decides the character's path, and the tests check the level state, the printed
 * screens and the objects found in the scene. Later steps in a test rely on what earlier ones left
 * in the profiles, for example a reward already taken or trophies already won.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using LevelState = LevelStateManager.LevelState;

/// <summary>The levels' content played by typed lines: rewards picked up, puzzle tiles, trophies, the level objects.</summary>
public class LevelContentTests : LevelTest
{
    /// <summary>
    /// Every route starts from the same opening lines, so tap timings mean the same in each test.
    /// </summary>
    private static string[] Lines(params string[] lines)
    {
        return Start.Concat(lines).ToArray();
    }

    [Fact]
    public void ARewardPickedUpIsGrantedInItsWindowPlayGoesOnToTheFinishAndAReplayDoesNotGiveItAgain()
    {
        Enter("Level_01");
        // Leaving the left wall early goes high up the right wall, to the reward.
        string output = LastScreen(Play(Lines("tap", "wait 0.4", "tap", "wait 1", "screen")));
        Assert.Equal(LevelState.Reward, State);
        Assert.Contains("Windows=RewardWindow", output);
        Assert.Contains("RewardHeaderText: \"Lums\"", output);
        Assert.Contains("RewardTextSetter: \"50\"", output);
        // The reward picked up is the level's second one, index 1.
        Assert.True(Level("Level_01").IsRewardCollected(Level("Level_01").rewards[1]));

        // Resuming closes the reward window; the next two taps bring the character to the finish.
        output = LastScreen(Play("click ResumeLevelButton", "tap", "wait 2.2", "tap", "wait 1", "screen"));
        Assert.Equal(LevelState.Win, State);
        Assert.Contains("Screens=Win", output);

        Play("click ResetLevelButton", "wait 1.5");
        output = LastScreen(Play(Lines("tap", "wait 0.4", "tap", "wait 1", "screen")));
        Assert.Equal(LevelState.Playing, State);
        // After a reset the same route reaches the taken reward's spot without any window opening,
        // and play goes on.
        Assert.Contains("Windows=,", output);
    }

    [Fact]
    public void BothTilesOfPuzzle1PickedUpInLevels2And3OpenTheTreasureWhoseConfirmationGrantsItsReward()
    {
        Enter("Level_02");
        // Each Resume click closes the reward window that a pickup opened.
        Play(Lines("tap", "wait 0.3", "tap", "wait 0.3", "click ResumeLevelButton", "tap", "wait 0.3", "click ResumeLevelButton", "tap", "wait 0.5"));
        Assert.Equal(LevelState.Win, State);
        // Tile 0 of puzzle 1 lies in level 2, and its route gathers all of the level's rewards.
        Assert.True(PuzzleManager.instance.getPuzzle(1).IsPuzzleTileFound(0));
        Assert.Equal(Level("Level_02").GetRewardCount(), Level("Level_02").GetGatheredRewardCount());
        Play("click LeaveLevelButton", "wait 2");

        // A late jump from the left wall of level 3 crosses the shaft low, through both rewards; leaving shows the treasure.
        Enter("Level_03");
        Play(Lines("tap", "wait 1.8", "tap", "wait 0.3", "click ResumeLevelButton", "tap", "wait 0.4", "click ResumeLevelButton", "tap", "wait 0.2"));
        // Premium stands at 15 after the level-3 pickups.
        Assert.Equal(15, PremiumProfile.instance.premium1);
        Assert.True(PuzzleManager.instance.getPuzzle(1).IsComplete());
        // Leaving the level after both tiles are found shows the treasure with both of its two
        // tiles counted.
        string output = LastScreen(Play("key Escape", "click ResetLevelButton", "wait 1.5", "click LeaveLevelButton", "wait 2", "screen"));
        Assert.Contains("Screens=Treasure", output);
        Assert.Contains("TreasureCompletionRequirementText: \"2/2\"", output);

        Play("click CompleteTutorialButton", "click ConfirmPuzzleUnlockButton", "wait 0.5");
        // Confirming the unlock grants the puzzle's reward, which here unlocks character 2.
        Assert.True(PuzzleManager.instance.getPuzzle(1).IsRewardCollected());
        Assert.True(CharacterManager.instance.GetCharacter(2).IsUnlocked);
    }

    [Fact]
    public void TheClimbsJelliesWinTheLumsTrophyAndAfterLevel3sThreeTrophiesItsJelliesInTimeWinTheCrown()
    {
        Enter("Level_01");
        Play(Lines(Climb));
        // Trophy 2 of level 1 is won by the climb's jellies.
        Assert.True(Level("Level_01").IsLevelTrophyCollected(2));
        Play("click LeaveLevelButton", "wait 2");

        Enter("Level_03");
        Play(Lines(Climb));
        Assert.True(StatisticsProfile.instance.specialTrophyUnlocked);
        // The first level-3 climb unlocks the special trophy but not the level's trophy 4.
        Assert.False(Level("Level_03").IsLevelTrophyCollected(4));

        Play(new[] { "click ResetLevelButton", "wait 1.5" }.Concat(Lines(Climb)).ToArray());
        Assert.Equal(LevelState.Win, State);
        // The replay wins trophy 4, and it counts once among the collected special trophies.
        Assert.True(Level("Level_03").IsLevelTrophyCollected(4));
        Assert.Equal(1, TrophyManager.instance.getTotalCollectedTrophiesCount(ATrophy.TrophyClass.Special));
    }

    private static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    private static GameObject Placed(string name)
    {
        // Only an active object counts, so a hidden door or platform is not found here.
        return Player.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    private static bool Shown(string name)
    {
        return Placed(name) != null;
    }

    [Fact]
    public void ALateJumpTakesTheItemFadesTheForegroundAndSticksToTheStickyWallAndTheBackgroundFollowsTheCamera()
    {
        Enter("Level_01");
        var background = Find<Game.Background>().transform;
        // The background's sprite starts disabled.
        Assert.False(background.GetComponent<SpriteRenderer>().enabled);
        // Waiting 1.8 s before the second tap makes the late jump.
        Play(Lines("tap", "wait 1.8", "tap", "wait 1"));
        Assert.Equal("lamp", Find<Inventory>().items.Keys.Single().getItemName());
        // The foreground the character overlaps is faded to alpha 0.2.
        Assert.Equal(0.2f, Find<VanishOnOverlap>().GetComponent<MeshRenderer>().materials[0].color.a);
        Assert.Equal("Sticky(Clone)", Character.ConnectedTo.Value.incomingCollider.name);
        var position = Character.RigidBody2D.position;
        Play("wait 1");
        // A second later the body has not moved, so it is held by the sticky wall.
        Assert.Equal(position, Character.RigidBody2D.position);

        float low = background.position.y;
        Play("key Escape", "click ResetLevelButton", "wait 1.5");
        Play(Lines(Climb));
        // The climb raises the background by more than half a unit and leaves it at the camera's
        // height.
        Assert.True(background.position.y > low + 0.5f);
        Assert.Equal(Find<Camera>().transform.position.y, background.position.y);
    }

    [Fact]
    public void TheBackgroundFollowingTheCameraStaysOneUnitBehindItsRect()
    {
        Enter("Level_01");
        Play(Lines("tap", "wait 0.5"));

        // Trace: a rect at z 0 puts the background at z 1.
        Assert.Equal(Find<LevelRect>().transform.position.z + 1f, Find<Game.Background>().transform.position.z);
    }

    [Fact]
    public void PlatformsVanishAfterTheirTimeAndTouchesUntilAResetAndTheFloorSwitchOpensItsDoor()
    {
        Enter("Level_03");
        // The route ends with the character standing on Surface while both vanishing platforms and
        // the door are still shown.
        Play(Lines("tap", "wait 1.8", "tap", "wait 0.3", "click ResumeLevelButton", "tap", "wait 0.4", "click ResumeLevelButton", "tap", "wait 1.4"));
        Assert.Equal("Surface", Character.ConnectedTo.Value.incomingCollider.name);
        Assert.True(Find<VanishingObjectTime>().IsVisible);
        Assert.True(Shown("DoorBlock"));

        Play("wait 1");
        // After one more second the timed platform is gone, but the one that counts rotations is
        // still there.
        Assert.False(Find<VanishingObjectTime>().IsVisible);
        Assert.True(Find<VanishingObjectRotations>().IsVisible);
        Play("wait 1.5");
        Assert.False(Find<VanishingObjectRotations>().IsVisible);
        Assert.False(Shown("Surface"));
        // With Surface hidden the character drops onto Block, which turns OFF2 on and hides the
        // door.
        Assert.Equal("Block", Character.ConnectedTo.Value.incomingCollider.name);
        Assert.True(Find<SwitchSystem>().IsSwitchOn(SwitchSystem.SwitchName.OFF2));
        Assert.False(Shown("DoorBlock"));

        Play("key Escape", "click ResetLevelButton", "wait 1.5");
        // The reset brings both platforms and Surface back.
        Assert.True(Find<VanishingObjectTime>().IsVisible && Find<VanishingObjectRotations>().IsVisible);
        Assert.True(Shown("Surface"));
    }

    [Fact]
    public void TheClimbFlipsTheLeverThatOpensItsGateAndBreaksPassesUpThroughTheOneWayPlatformAndLandsInTheOverlaySwitch()
    {
        Enter("Level_04");
        // The cabin's starting height, compared after the climb.
        float cabin = Placed("Cabin").transform.position.y;
        var ready = Find<SwitchLever>().transform.Find("Pressable/Ready").gameObject;
        Assert.True(Shown("DoorBlock") && ready.activeInHierarchy);
        Play(Lines("tap", "wait 1.5"));

        Assert.True(Find<SwitchSystem>().IsSwitchOn(SwitchSystem.SwitchName.OFF3));
        Assert.False(Shown("DoorBlock") || ready.activeInHierarchy);
        Assert.True(Shown("Sparks"));
        // The character has passed up through the one-way platform and stands on Surface on the
        // normal layer, above 4.6.
        Assert.Equal(CharacterPhysics.normalLayer, Character.ConnectedTo.Value.colliderLayer);
        Assert.Equal("Surface", Character.ConnectedTo.Value.incomingCollider.name);
        Assert.True(Character.RigidBody2D.position.y > 4.6f);
        Assert.True(Find<SwitchSystem>().IsSwitchOn(SwitchSystem.SwitchName.OFF4));
        // The overlay switch OFF4 is on and the cabin has moved up three units, compared to three
        // decimal places.
        Assert.Equal(cabin + 3f, Placed("Cabin").transform.position.y, 3);
    }

    [Fact]
    public void ABreakableOverlaySwitchCountsAStandInItAsOnePressAndLetsGoWhenLeftAfterItsLast()
    {
        Enter("Level_04");
        var overlay = Find<SwitchOverlay>();
        // The count is lowered to two before the reset so one route from the start can use it up.
        overlay.switchCountTillBreak = 2;
        Play(Lines("key Escape", "click ResetLevelButton", "wait 1.5"));

        // Up into the overlay onto the one-way platform, and up out of it again.
        Play(Lines("tap", "wait 2", "tap", "wait 0.4"));
        Assert.False(Find<SwitchSystem>().IsSwitchOn(SwitchSystem.SwitchName.OFF4));
        // One press of two: the switch is neither on nor broken.
        Assert.False(overlay.IsSwitchBroken());

        // Falling back in takes the last press; leaving again lets the switch go.
        Play("wait 3.6", "tap", "wait 0.4");
        Assert.True(overlay.IsSwitchBroken());
        // The second entry was the last press, so the switch is broken, and leaving it leaves OFF4
        // off.
        Assert.False(Find<SwitchSystem>().IsSwitchOn(SwitchSystem.SwitchName.OFF4));
    }

    [Fact]
    public void ALiftStartsAsItIsLandedOnAShuttleGoesBackAtItsEndAndADoorPushedOpenTurnsBackOnAReset()
    {
        Enter("Bonus_01");
        Play(Lines("wait 0.4", "tap", "wait 1.5"));
        Assert.Equal(LevelState.Win, State);
        // Landing on the lift starts it, and the run ends won with the board above 3.65.
        Assert.True(Placed("Board").transform.position.y > 3.65f);

        Play("click LeaveLevelButton", "wait 2");
        Enter("Bonus_02");
        var door = Find<ResetDoor>().transform;
        Play(Lines("wait 0.4"));
        Assert.True(Placed("Car").transform.position.y > 1.5f);
        Play("wait 1.6");
        // After 0.4 s the shuttle car is above 1.5; 1.6 s later it is back at 0.5, its end height.
        Assert.Equal(0.5f, Placed("Car").transform.position.y);
        Assert.True(door.eulerAngles.z > 20f);
        Play("click ResetLevelButton");
        // The car pushed the door past 20 degrees; the reset turns it back to within 3 degrees of
        // closed.
        Assert.InRange(door.eulerAngles.z, 0f, 3f);
    }

    [Fact]
    public void AMeshWithoutVertexColoursIsWrittenAsALevelValueAndReadBack()
    {
        // Three vertices and one triangle, with no vertex colours set.
        var mesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(1f, 0f, 0f), new Vector3(0f, 1f, 0f) } };
        mesh.SetIndices(new[] { 0, 1, 2 }, MeshTopology.Triangles, 0);
        var writer = new UnitySerializer();
        writer.Serialize((object)mesh);

        // The reader is built on the writer's bytes and asked for a Mesh, so a missing colour
        // array must not break the round trip.
        var read = (Mesh)new UnitySerializer(writer.ByteArray).Deserialize(typeof(Mesh));
        Assert.Equal(mesh.vertices, read.vertices);
        Assert.Equal(new[] { 0, 1, 2 }, read.GetIndices(0));
    }
}
