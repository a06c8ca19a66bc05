using System;

namespace TordeRel.UnlockCode
{
	/// <summary>
	/// What an accepted service code grants. This build has no code entry, so the events are never
	/// raised.
	/// </summary>
	public static class ServiceCodeHandler
	{
		/// <summary>Currency id (0 premium, 1 keys) and the amount given.</summary>
		public static event Action<int, int> CurrencyGiven;

		/// <summary>Level package and the level up to which all levels are unlocked.</summary>
		public static event Action<int, int> AllLevelsUpToGivenLevelUnlocked;
	}
}
