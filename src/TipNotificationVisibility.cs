/*
 * Shows this element while the tip manager reports unread tips, and checks again on every service
 * change.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class TipNotificationVisibility : Visibility
{
	private TipManager tipManager;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll
		(
			base.AwakeEx (),
			GetService (ref tipManager)
		);
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		SetVisible (tipManager.HasUnreadTips ());
	}
}
