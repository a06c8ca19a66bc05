/*
 * Passes each gamers network request straight to the games service; through GamersNetwork,
 * leaderboard, achievement and report calls arrive only after a successful sign-in.
 */
using System;
using GamesServiceSdk;
using UnityEngine;

namespace TordeRel.GamersNetwork
{
	/// <summary>
	/// The Android gamers network: the games service's sign-in, leaderboards and achievements.
	/// </summary>
	public class AndroidGamersNetworkImplementation : MonoBehaviour, IGamersNetworkImplementation
	{
		public void Authenticate(Action<bool> onDone)
		{
			// GamersNetwork stays in its signing-in state, ignoring further Initialize calls,
			// until onDone is called.
			GamesService.SignIn(onDone);
		}

		public void SignOut()
		{
			GamesService.SignOut();
		}

		public void ShowLeaderboard(string leaderboardId)
		{
			// A null id opens the list of all leaderboards instead of one board.
			if (leaderboardId == null)
			{
				GamesService.ShowAllLeaderboards();
			}
			else
			{
				GamesService.ShowLeaderboard(leaderboardId);
			}
		}

		public void ShowAchievements()
		{
			GamesService.ShowAchievements();
		}

		public void ReportAchievement(string achievementId, float percent)
		{
			// percent is passed on unchanged, 0 to 100 as the interface states.
			GamesService.ReportAchievementProgress(achievementId, percent);
		}
	}
}
