/*
 * On click, calls the character manager's SetAllCharactersVisited; the manager is obtained as a
 * service during AwakeEx.
 */
using TordeRel;
using System.Collections;

public class SetCharactersViewedButton : CSButton
{
	private CharacterManager characterManager;
	
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(),
							 GetService(ref characterManager));
	}
	
	protected override void OnClicked()
	{
		characterManager.SetAllCharactersVisited();
	}
}
