// The game's characters, treasures and puzzles, stories and pro tips, as scene 0 gives them to their managers; their
// art is a blank placeholder (an empty object named after what it shows).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The characters (as rewards name them: CHAR_1 to CHAR_5; 1 is the one the player starts with), the puzzles whose
    /// tiles the tables give (PT_1_x by levels, PT_2_x by a level and the minigame, PT_3_x and PT_5_x by the minigame,
    /// PT_5_3 at its third play), the story art, the pro tips, the trophies' art and the settings the domain needs.
    /// </summary>
    static partial void AddDomainData(Transform services)
    {
        var characterManager = services.Find("CharacterManager").GetComponent<CharacterManager>();
        foreach (var name in new[] { "Blaze", "Rocky", "Fizz", "Nova", "Pip" })
            characterManager.characters.Add(DomainCharacter(characterManager.characters.Count + 1, name, characterManager.transform));

        // Each character the player does not start with is won by completing a puzzle: Rocky by puzzle 1, Fizz by 2,
        // Nova by 3 and Pip by 5.
        var treasureManager = services.Find("TreasureManager").GetComponent<TreasureManager>();
        treasureManager.puzzleTreasures.Add(Puzzle(1, 2, 1, "CHAR_2", PuzzleTreasure.PuzzleSize.Small));
        treasureManager.puzzleTreasures.Add(Puzzle(2, 2, 1, "CHAR_3", PuzzleTreasure.PuzzleSize.Small));
        treasureManager.puzzleTreasures.Add(Puzzle(3, 2, 1, "CHAR_4", PuzzleTreasure.PuzzleSize.Small));
        treasureManager.puzzleTreasures.Add(Puzzle(5, 3, 2, "CHAR_5", PuzzleTreasure.PuzzleSize.Medium));

        // InstantiateStoryPrefab shows the prefab named as the story target.
        var storyManager = services.Find("StoryManager").GetComponent<StoryManager>();
        Serialize(storyManager, "storyPrefabs", new List<GameObject> { Placeholder("Intro", storyManager.transform), Placeholder("Bonus_Intro", storyManager.transform) });

        // A tip for everyone from the start, the others once their requirement holds. The manager adds a tip per
        // character not yet unlocked and one for the next player level itself.
        var proTipManager = services.Find("ProTipManager").GetComponent<ProTipManager>();
        var afterSecondLevel = Add<LevelUnlockedProTipRequirement>("LevelUnlockedProTipRequirement", proTipManager.transform);
        afterSecondLevel.minLevel = 3;
        // With no ids listed, any second character meets it.
        var secondCharacter = Add<CharacterUnlockedProTipRequirement>("CharacterUnlockedProTipRequirement", proTipManager.transform);
        proTipManager.proTips.Add(new TextProTip { proTipString = "LC_InviteFriendsFriendsStatus" });
        proTipManager.proTips.Add(new TextProTip { proTipString = "LC_TrophiesKeysTutorial", requirement = afterSecondLevel });
        proTipManager.proTips.Add(new TextProTip { proTipString = "LC_PuzzleKeyGameText", requirement = Add<PuzzleTileUnlockedProTipRequirement>("PuzzleTileUnlockedProTipRequirement", proTipManager.transform) });
        proTipManager.proTips.Add(new TextProTip { proTipString = "LC_CharScreenTutorial", requirement = secondCharacter });
        proTipManager.proTips.Add(new TextProTip { proTipString = "LC_CrownProTip", requirement = Add<CrownCollectedProTipRequirement>("CrownCollectedProTipRequirement", proTipManager.transform) });

        // Each trophy type's art, gathered and not, that SetTrophySprite shows.
        var trophyManager = services.Find("TrophyManager").GetComponent<TrophyManager>();
        trophyManager.trophySprites = new List<TrophySpriteMapping>();
        foreach (ATrophy.TrophyType type in System.Enum.GetValues(typeof(ATrophy.TrophyType)))
            trophyManager.trophySprites.Add(new TrophySpriteMapping { trophyType = type, gatheredPrefab = Placeholder(type + "Gathered", trophyManager.transform), ungatheredPrefab = Placeholder(type + "Ungathered", trophyManager.transform) });

        // The crown challenges (special trophies) open once the third level of the main path is won with all three
        // trophies; the table has four main levels, fewer than the default 15.
        services.Find("Configuration").GetComponent<Configuration>().specialTrophyUnlockLevelThreshold = 3;
    }

    /// <summary>A character under its manager; every prefab it names is the same blank placeholder.</summary>
    private static Character DomainCharacter(int id, string name, Transform manager)
    {
        var character = Add<Character>(name, manager);
        character.Id = id;
        var art = Placeholder(name + "Art", character.transform);
        character.selectedLevelNodePrefab = character.stickyPrefab = character.failPrefab = character.sleepingPrefab = art;
        character.winPrefab = character.selectedPrefab = character.skillMovePrefab = character.iconPrefab = art;
        return character;
    }

    /// <summary>A puzzle treasure of columns x rows tiles; the treasure's id is the puzzle's.</summary>
    private static PuzzleTreasure Puzzle(int puzzleId, int columns, int rows, string rewardId, PuzzleTreasure.PuzzleSize size)
    {
        return new PuzzleTreasure
        {
            treasureId = puzzleId,
            puzzleId = puzzleId,
            columns = columns,
            rows = rows,
            size = size,
            rewardId = rewardId,
            rewardTeasered = true
        };
    }

    /// <summary>A prefab of blank art: an inactive, empty object that instances copy and activate.</summary>
    private static GameObject Placeholder(string name, Transform parent)
    {
        var prefab = new GameObject(name);
        prefab.transform.SetParent(parent, false);
        prefab.SetActive(false);
        return prefab;
    }
}
