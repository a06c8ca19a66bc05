/*
 * Keeps one view per manager treasure under parent and orders them, both on a manager change and
 * on Sync. Missing views are instantiated from the prefab matching the treasure type and cached in
 * createdTreasures by id. Existing views are moved to their sorted position.
 */
using UnityEngine;
using TordeRel;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class TreasureViewCreator : AGundalfLoadingManagerSyncIniBehaviour
{
	public int orderPercentageThreshold = 50;

	public List<TreasureViewPrefab> treasureViewPrefabs;
	public GameObject parent;
	
	private TreasureManager manager;
	public Dictionary<int,Transform> createdTreasures = new Dictionary<int,Transform>();


	protected override IEnumerable AwakeEx ()
	{
		yield return InitializationBehaviour.WaitAll (
			base.AwakeEx (),
			GetService (ref manager)
		);
		
	}
	
	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		if (HasChanged (manager)) {
			BuildAnRearrangeTreasuresView ();
		}
	}

    public void BuildAnRearrangeTreasuresView() {
        
        // OrderBy on the bool puts uncollected rewards first. Within each group, completion
        // percent sorts descending, and percents under the threshold count as 0. With threshold
        // 50, percents 80, 30 and 60 get keys 80, 0 and 60, so the order is 80, 60, 30.
        List<Treasure> orderedTreasures = manager.treasures.OrderBy(x => x.IsRewardCollected()).ThenByDescending(x => x.GetCompletionPercent() >= orderPercentageThreshold ? x.GetCompletionPercent() : 0).ToList();

        for (int i = 0; i<orderedTreasures.Count; i++) {
            Treasure treasure = orderedTreasures[i];
			if(!createdTreasures.ContainsKey(treasure.treasureId)) {
				// The lock is disposed at the end of the using block, even if a step throws.
				using(Initializer.Lock()) {
					GameObject go =  GameObjectHelper.Instantiate(treasureViewPrefabs.FirstOrDefault(x => x.type == treasure.treasureType).prefab, parent.transform, Vector3.zero, Quaternion.identity, Vector3.one, treasure.treasureId.ToString());
					
					createdTreasures.Add(treasure.treasureId,go.transform);
					
                    switch (treasure.treasureType) {
                        case Treasure.TreasureType.Puzzle:
                            go.GetComponent<PuzzleTreasureRootBinding>().SetImmediate(treasure as PuzzleTreasure);
						break;

					} 
                    
					// Puzzle views also get the PuzzleTreasure binding above, and every view gets
					// this general treasure binding.
					go.GetComponent<TreasureRootBinding>().SetImmediate(treasure);

                    RectTransform rect = go.GetComponent<RectTransform>();
                    // Only z changes to -10, and x and y are kept.
                    rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, -10f);

                            
				}
                    		
			} else {
				// Index i is the treasure's place in the sorted list.
				createdTreasures[treasure.treasureId].SetSiblingIndex(i);
			}
        }

    }


	protected override IEnumerable Sync (TordeRel.Coroutines.CustomCoroutines.SyncMode mode)
	{
		BuildAnRearrangeTreasuresView ();
		yield return null;
	}

	[Serializable]
	public class TreasureViewPrefab {
		public Treasure.TreasureType type;
		public GameObject prefab;
	}

}
