using System;

namespace TordeRel.GamersNetwork
{
	/// <summary>
	/// One platform's sign-in service (leaderboards and achievements) behind the GamersNetwork.
	/// </summary>
	public interface IGamersNetworkImplementation
	{
		/// <summary>Signs the player in; onDone gets whether that worked.</summary>
		void Authenticate(Action<bool> onDone);

		void SignOut();

		/// <summary>A null id shows all leaderboards.</summary>
		void ShowLeaderboard(string leaderboardId);

		void ShowAchievements();

		/// <summary>percent is the progress from 0 to 100; 100 unlocks the achievement.</summary>
		void ReportAchievement(string achievementId, float percent);
	}
}
