/*
 * Builds a map from each puzzle tile key, written as puzzle id, underscore, tile id, to a text
 * naming where that tile is rewarded, by scanning level and map-chest rewards, mini-game rewards,
 * treasures and player-level rewards once the needed services are available. Each puzzle's tiles
 * then copy their location from that map, and missing or duplicate keys are logged as errors. The
 * puzzle list comes from the treasure manager, and the public methods look puzzles up by id to
 * unlock tiles or query unlock state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;

/// <summary>
/// Stores all the puzzles with all their puzzleTiles so that its possible to check where a puzzle tile comes from.
/// </summary>
public class PuzzleManager : SingletonInitializationBehaviour<PuzzleManager>
{
    [NonSerialized]
    public int selectedPuzzleTile;
    LevelPackages levelPackages;
    TreasureManager treasureManager;
    Configuration configuration;
    Dictionary<string, string> puzzleTileRewardLocations = new Dictionary<string, string>();

    [NonSerialized]
    public List<PuzzleTreasure> puzzles;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), WaitForServiceAlive<PuzzleProfile>(), GetService(ref levelPackages), GetService(ref treasureManager), GetService(ref configuration));
        // Runs only after WaitAll, since both the puzzle list and the scans below read services
        // that are null until then.
        puzzles = treasureManager.puzzleTreasures;
        InitializePuzzles();
    }

    /// <summary>
    /// initialize all puzzles and their tiles
    /// </summary>
    private void InitializePuzzles()
    {
        // Order matters: a key registered by an earlier scan keeps its location and later
        // duplicates are only logged, so levels and map chests take precedence over mini-games,
        // treasures and player levels.
        FindPuzzleTilesDefinedInLevelsOrMap();
        FindPuzzleTilesDefinedInMiniGame();
        FindPuzzleTilesDefinedInTreasures();
        FindPuzzleTilesDefinedInPlayerLevelUp();

        foreach (PuzzleTreasure puzzle in puzzles)
        {
            // Must run after all scans, because it only reads the completed location map.
            SetPuzzleTilesLocations(puzzle);
        }
    }

    private void SetPuzzleTilesLocations(PuzzleTreasure puzzle)
    {
        foreach (PuzzleTileInfo puzzleTileInfo in puzzle.tiles)
        {
            // Builds the same key format as AddPuzzleTileRewardConfig; a tile with no entry keeps
            // its previous location and only an error is logged.
            var puzzleTileId = puzzle.puzzleId + "_" + puzzleTileInfo.tileId;
            if (!puzzleTileRewardLocations.ContainsKey(puzzleTileId))
            {
                Debug.LogError("PuzzleTile " + puzzleTileId + " not defined!");
            }
            else
            {
                puzzleTileInfo.tileLocation = puzzleTileRewardLocations[puzzleTileId];
            }
        }
    }

    private void FindPuzzleTilesDefinedInLevelsOrMap()
    {
        foreach (PackageInfo package in levelPackages.levelPackages)
        {
            foreach (TargetInfo targetInfo in package.targets)
            {
                LevelTargetInfo levelInfo = targetInfo as LevelTargetInfo;
                if (levelInfo != null)
                {
                    foreach(KeyValuePair<int, Reward> reward in levelInfo.rewards)
                    {
                        if (reward.Value.GetRewardType() == Reward.RewardType.PuzzleTile)
                        {
                            PuzzleTileRewardConfigEntry puzzleReward = reward.Value.config as PuzzleTileRewardConfigEntry;

                            // Location text is a tag plus the level index, for example "{Level}
                            // 12" for a level with index 12.
                            AddPuzzleTileRewardConfig(puzzleReward, "{Level} " + levelInfo.index);
                        }
                    }
                }
                else
                {
                    RewardTargetInfo rewardInfo = targetInfo as RewardTargetInfo;

                    if (rewardInfo != null && rewardInfo.reward.GetRewardType() == Reward.RewardType.PuzzleTile)
                    {
                        PuzzleTileRewardConfigEntry puzzleReward = rewardInfo.reward.config as PuzzleTileRewardConfigEntry;

                        AddPuzzleTileRewardConfig(puzzleReward, "{MapChest}");
                    }
                }
            }
        }
    }

    private void FindPuzzleTilesDefinedInMiniGame()
    {
        for (int i = 0; i < configuration.miniGameRewardProbabilityList.Count; i++)
        {
            if (configuration.miniGameRewardProbabilityList[i].data.reward.StartsWith("PT"))
            {
                // Substring(3) drops a three-character prefix, so a reward such as "PT_4_2"
                // becomes "4_2", parsed as puzzle 4 and tile index 1.
                AddPuzzleTileRewardConfig(configuration.miniGameRewardProbabilityList[i].data.reward.Substring(3), "{MiniGame}");
            }
        }
    }

    private void FindPuzzleTilesDefinedInTreasures()
    {
        for (int i = 0; i < treasureManager.treasures.Count; i++)
        {
            if (treasureManager.treasures[i].rewardId.StartsWith("PT"))
            {
                AddPuzzleTileRewardConfig(treasureManager.treasures[i].reward.config as PuzzleTileRewardConfigEntry, "{Treasure} " + treasureManager.treasures[i].treasureId);
            }
        }
    }

    private void FindPuzzleTilesDefinedInPlayerLevelUp()
    {
        for (int i = 0; i < configuration.playerLevelDefinitions.Count; i++)
        {
            if (configuration.playerLevelDefinitions[i].reward.StartsWith("PT"))
            {
                // we remove the PT_
                AddPuzzleTileRewardConfig(configuration.playerLevelDefinitions[i].reward.Substring(3), "{PlayerLevel} " + (i+2));
            }
        }
    }

    private void AddPuzzleTileRewardConfig(PuzzleTileRewardConfigEntry config, string location)
    {
        // A config that is not a PuzzleTileRewardConfigEntry arrives here as null from the as
        // casts in the callers and throws on config.puzzleId.
        AddPuzzleTileRewardConfig(config.puzzleId, config.tileId, location);
    }

    private void AddPuzzleTileRewardConfig(string rewardId, string location)
    {
        int puzzle, tileId;
        GetPuzzleAnd0BasedTileIndex(out puzzle, out tileId, rewardId);

        AddPuzzleTileRewardConfig(puzzle, tileId, location);
    }

    private void AddPuzzleTileRewardConfig(int puzzleId, int tileId, string location)
    {
        var puzzleTileId = puzzleId + "_" + tileId;

        // First registration wins; a duplicate key is logged and its new location discarded.
        if(puzzleTileRewardLocations.ContainsKey(puzzleTileId))
        {
            Debug.LogError("Tile " + puzzleTileId + " is defined more than once!");
            return;
        }
        puzzleTileRewardLocations.Add(puzzleTileId, location);
    }

    /// <summary>
    /// RewardID is PUZZLE_TILE
    /// </summary>
    private void GetPuzzleAnd0BasedTileIndex(out int puzzle, out int tileID, string rewardID)
    {
        string[] parts = rewardID.Split('_');
        puzzle = Int32.Parse(parts[0]);
        // Converts the 1-based tile number in the text to a 0-based index, so "4_2" gives puzzle 4
        // and tile 1; text without an underscore or with non-numeric parts throws.
        tileID = Int32.Parse(parts[1]) - 1;
    }

    public bool PuzzleExists(int puzzleId)
    {
        return puzzles.Exists(x => x.puzzleId.Equals(puzzleId));
    }

    /// <summary>
    /// checks which puzzle belongs to the tile and unlocks it
    /// </summary>
    public void UnlockPuzzleTile(int puzzleId, int tileId)
    {
        // Unknown puzzle ids are ignored silently.
        if (PuzzleExists(puzzleId))
        {
            getPuzzle(puzzleId).SetPuzzleTileFound(tileId);
        }
    }

    /// <summary>
    /// checks wether the puzzle is unlocked
    /// </summary>
    public bool IsPuzzleUnlocked(int puzzleId)
    {
        if (PuzzleExists(puzzleId))
        {
            return getPuzzle(puzzleId).IsUnlocked();
        }
        return false;
    }

    public PuzzleTreasure getPuzzle(int puzzleId)
    {
        // First throws InvalidOperationException when no puzzle matches, which is why the callers
        // check PuzzleExists beforehand.
        return puzzles.First(x => x.puzzleId == puzzleId);
    }
}
