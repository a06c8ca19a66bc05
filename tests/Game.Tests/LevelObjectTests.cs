/*
 * Scene tests for objects inside a level. Each test enters a level, runs the shared Start steps
 * and further scripted input through Play, then checks the returned screen text along with the
 * physics and profile state of objects found in the scene. The objects covered are jelly
 * collection and its reset, a key door, a switch-driven platform, a barrel launch, a force field
 * and a bouncy floor.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LevelObjectTests : LevelTest
{
    [Fact]
    public void AJellyCollectedCountsForTheLevelUntilAFullReset()
    {
        Enter("Level_01");
        string output = LastScreen(Play(Start.Concat(new[] { "tap", "wait 0.5", "screen" }).ToArray()));

        Assert.Contains("CollectedIngameLumsText: \"1\"", output);
        Assert.Equal(1, LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount());
        Assert.Equal(1, StatisticsProfile.instance.levelJellies);
        // A collected jelly's collider is switched off so it can't be taken twice. The reset below
        // turns it back on and drops the analytic count back to 0.
        Assert.False(Object.FindObjectOfType<Jelly>().GetComponent<Collider2D>().enabled);

        Play("key Escape", "click ResetLevelButton", "wait 1.5");
        Assert.Equal(0, LevelAnalytic.jellyAnalyticBinding.Data.GetJelliesCount());
        Assert.True(Object.FindObjectOfType<Jelly>().GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void AKeyOpensItsDoorAndASwitchMovesThePlatformItDrives()
    {
        Enter("Level_04");
        // The platform is taken before play starts, as the first active object with that name, so
        // the same transform is read at 0.5 before the switch and at 3.5 after it.
        var platform = Player.Objects.First(go => go.name == "Platform" && go.activeInHierarchy).transform;
        string output = LastScreen(Play(Start.Concat(new[] { "screen" }).ToArray()));
        Assert.Contains("Locked", output);
        Assert.Equal(0.5f, platform.position.y);

        output = LastScreen(Play("tap", "wait 1", "screen"));
        Assert.Equal(KeyDoor.DoorState.OPEN, Object.FindObjectOfType<KeyDoor>().CurDoorState);
        Assert.DoesNotContain("Locked", output);
        // Opening the door uses up the key, so the inventory is empty afterwards.
        Assert.Empty(Object.FindObjectOfType<Inventory>().items);
        Assert.Contains("Pressed", output);
        Assert.True(platform.position.y > 1f);

        Play("wait 2");
        Assert.Equal(3.5f, platform.position.y, 3);
    }

    [Fact]
    public void ABarrelHoldsTheCharacterUntilATapShootsItAlongTheBarrel()
    {
        Enter("Bonus_01");
        Play(Start.Concat(new[] { "wait 0.4" }).ToArray());
        Assert.Equal(new Vector2(-3f, 1f), Character.RigidBody2D.position);
        Assert.True(Character.RigidBody2D.isKinematic);

        Play("tap");
        Assert.False(Character.RigidBody2D.isKinematic);
        Assert.Equal(5f, Character.RigidBody2D.velocity.x, 3);
        // Only the horizontal launch speed is pinned, to 5 within three decimals. The vertical
        // speed is checked as a range.
        Assert.InRange(Character.RigidBody2D.velocity.y, 8f, 8.7f);
        Assert.Equal(1, LevelAnalytic.barrelAnalyticBinding.Data.BarrelShootCount);
    }

    [Fact]
    public void AForceFieldPushesTheCharacterAlongIt()
    {
        Enter("Bonus_02");
        // Only the first three Start steps run here. After the first half-second wait the velocity
        // is still 0, and after the second it is above 5.
        Play(Start.Take(3).ToArray());
        Play("wait 0.5");
        Assert.Equal(0f, Character.RigidBody2D.velocity.x);

        Play("wait 0.5");
        Assert.True(Character.RigidBody2D.velocity.x > 5f);
    }

    [Fact]
    public void ABouncyFloorSendsTheFallingCharacterBackUp()
    {
        Enter("Bonus_02");
        Play(Start.Take(3).ToArray());
        bool fell = false, bounced = false;
        // Steps in 0.02 s waits for at most 100 frames (2 s). A bounce counts only once a fall
        // faster than -2 has been seen and the upward speed then passes 2.
        for (int frame = 0; frame < 100 && !bounced; frame++)
        {
            Play("wait 0.02");
            float vertical = Character.RigidBody2D.velocity.y;
            fell |= vertical < -2f;
            bounced = fell && vertical > 2f;
        }
        Assert.True(bounced);
    }
}
