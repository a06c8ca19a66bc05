/*
 * Shows its object only when the global gamers network uses the Android implementation assigned in
 * the inspector, and the game runs on Android or Android is forced.
 */
using TordeRel;
using TordeRel.GamersNetwork;

using GameGamersNetwork;

using UnityEngine;


public class IsAndroidGamersNetworkVisibility : Visibility
{
	[SerializeField]
	private AndroidGamersNetworkImplementation androidGamersNetworkImplementation;
	/// <summary>
	/// When set, any platform passes the Android check.
	/// </summary>
	public bool forceAndroidPlatform = false;
	
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		// The cast requires the global instance to be the game's own network type.
		var gamersNetwork = (GameGamersNetwork.GameGamersNetwork)GamersNetwork.Instance;

		var implemenationIsSet = gamersNetwork.androidImplementation == androidGamersNetworkImplementation;
		
		var platformIsAndroid = PlatformHelper.GetPlatform(Application.platform) == PlatformHelper.Platform.Android;
		
		SetVisible(implemenationIsSet && (platformIsAndroid || forceAndroidPlatform));
	}
}
