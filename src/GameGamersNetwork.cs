using TordeRel.GamersNetwork;
using UnityEngine;

namespace GameGamersNetwork
{
	/// <summary>
	/// The game's gamers network: on Android it signs in through androidImplementation; other platforms
	/// have none here.
	/// </summary>
	public class GameGamersNetwork : GamersNetwork
	{
		public AndroidGamersNetworkImplementation androidImplementation;

		protected override IGamersNetworkImplementation implementation
		{
			get
			{
				if (Application.platform == RuntimePlatform.Android && androidImplementation != null)
				{
					return androidImplementation;
				}
				return null;
			}
		}
	}
}
