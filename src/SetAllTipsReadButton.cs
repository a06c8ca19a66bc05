/*
 * On click, calls the tip manager's SetAllTipsAsRead; the manager is obtained as a service during
 * AwakeEx.
 */
using TordeRel;
using System.Collections;

public class SetAllTipsReadButton : CSButton
{
	private TipManager tipManager;
	
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(),
							 GetService(ref tipManager));
	}
	
	protected override void OnClicked()
	{
		tipManager.SetAllTipsAsRead();
	}
}
