/*
 * Keeps its object hidden on every service change, on all platforms.
 */
using TordeRel;

using UnityEngine;


public class IsXBoxLiveGamersNetworkVisibility : Visibility
{
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		SetVisible(false);
	}
}
