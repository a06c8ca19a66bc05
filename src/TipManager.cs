/*
 * Wraps the tips profile. On each profile change it recaches AllTips and marks itself changed, and
 * it adds tips only under new ids.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class TipManager : InitializationBehaviour
{
	private TipsProfile tipsProfile;
	public List<SerializedTip> AllTips { get; private set; }

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll
		(
			base.AwakeEx (),
			GetService (ref tipsProfile)
		);
	}

	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		AllTips = tipsProfile.GetAllTips ();
		SetChanged ();
	}

	public void AddNewTip (string lokaID, bool showAsNew)
	{
		if (HasTip(lokaID))
			return;

		// The stored read flag is the inverse of showAsNew, so a tip shown as new starts unread.
		tipsProfile.AddNewTip(new SerializedTip(lokaID, !showAsNew));
		Debug.Log("TipManager added new Tip: "+lokaID + " -- read: " + !showAsNew);
	}

	private bool HasTip(string lokaID)
	{
		return tipsProfile.HasTip(lokaID);
	}

	public bool HasUnreadTips()
	{
		return tipsProfile.HasUnreadTips();
	}

	public void SetAllTipsAsRead()
	{
		// Walks the list cached at the last service change, so tips added since then are not
		// marked.
		for (int i = 0; i < AllTips.Count; i++) 
		{
			tipsProfile.SetTipRead(AllTips[i]);
		}
	}
}
