/*
 * On click, makes the treasure held by the binding the manager's selected treasure.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class SetSelectedTreasure : CSButton {
	
	private IBinding<Treasure> binding;
	private TreasureManager manager;
    
	protected override IEnumerable AwakeEx ()
	{
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(ref manager),
            GetService(ref binding)
        );
	}
		
	protected override void  OnClicked ()
	{
        // Copies binding.Data as it is at click time, null included.
        manager.SelectedTreasure = binding.Data;
	}
}
