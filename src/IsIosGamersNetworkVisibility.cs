/*
 * Shows its object only when the running platform maps to iOS, checked whenever services change.
 */
using TordeRel;

using UnityEngine;


public class IsIosGamersNetworkVisibility : Visibility
{
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		SetVisible(PlatformHelper.GetPlatform(Application.platform) == PlatformHelper.Platform.IOS);
	}
}
