/*
 * Tracks per-puzzle progress inside the saved profile: which tile ids have been found and which
 * tile hints are unlocked. AwakeEx waits for the Profile service before it takes its
 * serializedProfile, so the other methods can only be used after that step has run. Every query
 * and change goes through GetOrCreateSerializedPuzzle, which finds the record by puzzleId or
 * appends a new one. Even a read-only check can therefore add an empty record. Found-tile changes
 * call SetChanged; the hint methods do not.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

[ExecuteInEditMode]
public class PuzzleProfile : SingletonInitializationBehaviour<PuzzleProfile> {

    [System.NonSerialized]
    private SerializedProfile profile;

    protected override IEnumerable AwakeEx() {
        yield return WaitAll(
            base.AwakeEx()
            , GetService(out Profile prof)
        );
        profile = prof.serializedProfile;
    }
    public bool IsPuzzleUnlocked(PuzzleTreasure puzzle) {
        // A puzzle counts as unlocked once at least one tile is found. An untouched puzzle gets an
        // empty record here and so reads as locked.
        return GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTilesIds.Count > 0;
    }

    public bool IsPuzzleComplete(PuzzleTreasure puzzle) {
        // Complete means the found count equals the grid size. For example, a 4 x 3 puzzle needs
        // 12 entries.
        return GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTilesIds.Count == puzzle.columns * puzzle.rows;
    }

    public void setPuzzleTileFound(PuzzleTreasure puzzle, int tileId) {
        GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTilesIds.Add(tileId);
        SetChanged();
    }

    public void setPuzzleTileNotFound(PuzzleTreasure puzzle, int tileId) {
        GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTilesIds.Remove(tileId);
        SetChanged();
    }

    public bool IsPuzzleTileFound(PuzzleTreasure puzzle, int tileId) {
        return GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTilesIds.Contains(tileId);
    }

    public int GetFoundTilesCount(PuzzleTreasure puzzleTreasure) {
        return GetOrCreateSerializedPuzzle(puzzleTreasure).unlockedPuzzleTilesIds.Count;
    }

    /// <summary>
    /// Checks, if a puzzle tile hint has been unlocked
    /// </summary>
    public bool isPuzzleTileHintUnlocked(PuzzleTreasure puzzle, int tileId) {
        return GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTileHints.Contains(tileId);
    }

    public void unlockPuzzleTileHint(PuzzleTreasure puzzle, int tileId) {
        // The check first means repeated calls add a given hint id only once.
        if (!isPuzzleTileHintUnlocked(puzzle, tileId)) {
            GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTileHints.Add(tileId);
        }
    }

    public void LockPuzzleTileHint(PuzzleTreasure puzzle, int tileId) {
        if (isPuzzleTileHintUnlocked(puzzle, tileId)) {
            GetOrCreateSerializedPuzzle(puzzle).unlockedPuzzleTileHints.Remove(tileId);
        }
    }

    public SerializedPuzzle GetOrCreateSerializedPuzzle(PuzzleTreasure puzzle) {
        return GetOrCreateSerializedPuzzle(puzzle.puzzleId);
    }

    /// <summary>
    /// Linear search over the saved list, and the first match wins. On a miss, a new
    /// SerializedPuzzle is appended to the profile's list, so callers change the stored record
    /// directly.
    /// </summary>
    public SerializedPuzzle GetOrCreateSerializedPuzzle(int puzzleId) {
        List<SerializedPuzzle> savedPuzzles = profile.serializedPuzzles;
        for (int i = 0; i < savedPuzzles.Count; ++i) {
            if (savedPuzzles[i].puzzleId == puzzleId) {
                return savedPuzzles[i];
            }
        }
        var serializedPuzzle = new SerializedPuzzle(puzzleId);
        savedPuzzles.Add(serializedPuzzle);
        return serializedPuzzle;
    }
}
