using System;
using UnityEngine;

namespace TordeRel.GamersNetwork
{
	/// <summary>
	/// Sign-in, leaderboards and achievements of the platform's gamers network. A subclass picks the
	/// platform's implementation. Leaderboards, achievements and reports need a signed-in player and are
	/// ignored otherwise; without a GamersNetwork in the scene every call is ignored.
	/// </summary>
	public abstract class GamersNetwork : SingletonMonoBehaviour<GamersNetwork>
	{
		public bool isPlayerAuthenticated { get; private set; }

		public event Action OnPlayerAuthenticated;
		public event Action OnPlayerLoggedOut;

		private bool isAuthenticating;

		/// <summary>The implementation for the running platform, or null if the platform has none.</summary>
		protected abstract IGamersNetworkImplementation implementation { get; }

		/// <summary>
		/// Signs the player in, unless already signed in or signing in. OnPlayerAuthenticated is raised once
		/// that worked.
		/// </summary>
		public static void Initialize()
		{
			if (DoesInstanceExist())
			{
				Instance.Authenticate();
			}
		}

		public static void Logout()
		{
			if (DoesInstanceExist())
			{
				Instance.SignOut();
			}
		}

		/// <summary>A null id shows all leaderboards.</summary>
		public static void ShowLeaderboard(string leaderboardId)
		{
			if (DoesInstanceExist() && Instance.isPlayerAuthenticated)
			{
				Instance.implementation.ShowLeaderboard(leaderboardId);
			}
		}

		public static void ShowAchievements()
		{
			if (DoesInstanceExist() && Instance.isPlayerAuthenticated)
			{
				Instance.implementation.ShowAchievements();
			}
		}

		/// <summary>percent is the progress from 0 to 100; 100 unlocks the achievement.</summary>
		public static void ReportAchievement(string achievementId, float percent)
		{
			if (DoesInstanceExist() && Instance.isPlayerAuthenticated)
			{
				Instance.implementation.ReportAchievement(achievementId, percent);
			}
		}

		private void Authenticate()
		{
			if (isPlayerAuthenticated || isAuthenticating)
			{
				return;
			}
			var current = implementation;
			if (current == null)
			{
				Debug.Log("GamersNetwork: no gamers network on " + Application.platform);
				return;
			}
			isAuthenticating = true;
			current.Authenticate(success =>
			{
				isAuthenticating = false;
				if (success)
				{
					isPlayerAuthenticated = true;
					if (OnPlayerAuthenticated != null)
					{
						OnPlayerAuthenticated();
					}
				}
			});
		}

		private void SignOut()
		{
			if (!isPlayerAuthenticated)
			{
				return;
			}
			implementation.SignOut();
			isPlayerAuthenticated = false;
			if (OnPlayerLoggedOut != null)
			{
				OnPlayerLoggedOut();
			}
		}
	}
}
