/*
 * Keeps one hint object per tile of the bound PuzzleTreasure as children of this transform. After
 * AwakeEx obtains the binding, every service change with non-null puzzle data destroys the
 * previous hints and instantiates fresh ones. The list then matches the current tile count.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HintListManager : InitializationBehaviour
{
    public GameObject hintPrefab;

    public List<GameObject> createdHints = new List<GameObject>();

    private IBinding<PuzzleTreasure> puzzleBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService<IBinding<PuzzleTreasure>>(ref this.puzzleBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (puzzleBinding.Data != null)
        {
            RecreateHints();
        }
    }

    public void RecreateHints()
    {
        // Entries can be null when the object was already destroyed elsewhere. Unity's overloaded
        // == treats destroyed objects as null, so they are skipped rather than destroyed twice.
        for (int i = 0; i < this.createdHints.Count; i++)
        {
            if (this.createdHints[i] == null)
            {
                continue;
            }
            Destroy(this.createdHints[i]);
        }
        this.createdHints.Clear();
        for (int j = 0; j < this.puzzleBinding.Data.tiles.Length; j++)
        {
            // Each instance is created inside Initializer.Lock and gets its tile index before the
            // lock is released.
            using (Initializer.Lock())
            {
                GameObject hint = GameObjectHelper.Instantiate(this.hintPrefab, base.transform);
                // The hint's id is its index in the tiles array, so the third tile's hint gets id
                // 2.
                hint.GetComponent<PuzzleTileInfoBindingByTileIdOfSelected>().id = j;
                this.createdHints.Add(hint);
            } 
        }
    }
}
