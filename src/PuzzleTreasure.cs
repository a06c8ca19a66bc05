using System;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

/// <summary>
/// A puzzle of columns x rows tiles, won tile by tile. Found tiles and unlocked hints are kept in the PuzzleProfile.
/// Tile ids count from 0, row by row, so tiles[j] is the tile with id j.
/// </summary>
[Serializable]
public class PuzzleTreasure : Treasure
{
    /// <summary>
    /// Picks the layout the treasure screen uses for the puzzle.
    /// </summary>
    public enum PuzzleSize
    {
        Small,
        Medium,
        Large
    }

    public int puzzleId;
    public int columns;
    public int rows;
    public PuzzleSize size;
    public Sprite puzzleSprite;

    [NonSerialized]
    private PuzzleTileInfo[] _tiles;

    public PuzzleTreasure()
    {
        treasureType = TreasureType.Puzzle;
    }

    /// <summary>
    /// One entry per tile, made on first use from columns and rows.
    /// </summary>
    public PuzzleTileInfo[] tiles
    {
        get
        {
            if (_tiles == null)
            {
                _tiles = new PuzzleTileInfo[TileCount];
                for (int j = 0; j < _tiles.Length; j++)
                {
                    _tiles[j] = new PuzzleTileInfo(j);
                }
            }
            return _tiles;
        }
    }

    private int TileCount
    {
        get { return columns * rows; }
    }

    private static PuzzleProfile Profile
    {
        get { return SingletonInitializationBehaviour<PuzzleProfile>.instance; }
    }

    /// <summary>
    /// True once any tile is found.
    /// </summary>
    public override bool IsUnlocked()
    {
        return Profile.IsPuzzleUnlocked(this);
    }

    public override bool IsComplete()
    {
        return Profile.IsPuzzleComplete(this);
    }

    public override float GetCompletionPercent()
    {
        return TileCount == 0 ? 0f : GetFoundTilesCount() * 100f / TileCount;
    }

    public override string GetCompletionText()
    {
        return GetFoundTilesCount() + "/" + TileCount;
    }

    /// <summary>
    /// {number} becomes the count of tiles still missing, as in the character tips.
    /// </summary>
    public override string ReplaceInfoWildcards(string localizedText)
    {
        return localizedText.Replace("{number}", GetRemainingTilesCount().ToString());
    }

    public int GetFoundTilesCount()
    {
        return Profile.GetFoundTilesCount(this);
    }

    public int GetRemainingTilesCount()
    {
        return TileCount - GetFoundTilesCount();
    }

    public bool IsPuzzleTileFound(int tileId)
    {
        return Profile.IsPuzzleTileFound(this, tileId);
    }

    /// <summary>
    /// A tile is stored once, so finding it again changes nothing.
    /// </summary>
    public void SetPuzzleTileFound(int tileId)
    {
        if (IsPuzzleTileFound(tileId))
        {
            return;
        }
        Profile.setPuzzleTileFound(this, tileId);
        SetChanged();
    }

    /// <summary>
    /// Null if the puzzle has no tile with this id.
    /// </summary>
    public PuzzleTileInfo GetPuzzleTileInfo(int tileId)
    {
        return Array.Find(tiles, t => t.tileId == tileId);
    }

    /// <summary>
    /// A hint can be bought for a tile that is neither found nor hinted yet.
    /// </summary>
    public bool IsTileHintAvailable(int tileId)
    {
        return !IsPuzzleTileFound(tileId) && !IsTileHintUnlocked(tileId);
    }

    public bool IsTileHintUnlocked(int tileId)
    {
        return Profile.isPuzzleTileHintUnlocked(this, tileId);
    }

    public bool LockedHintsAvailable()
    {
        return Array.Exists(tiles, t => IsTileHintAvailable(t.tileId));
    }

    /// <summary>
    /// Unlocks the hint of one tile picked at random among those with a hint available; does nothing if there is
    /// none.
    /// </summary>
    public void UnlockRandomHint()
    {
        List<int> available = new List<int>();
        for (int j = 0; j < tiles.Length; j++)
        {
            if (IsTileHintAvailable(tiles[j].tileId))
            {
                available.Add(tiles[j].tileId);
            }
        }
        if (available.Count == 0)
        {
            return;
        }
        Profile.unlockPuzzleTileHint(this, available[UnityEngine.Random.Range(0, available.Count)]);
        SetChanged();
    }
}
