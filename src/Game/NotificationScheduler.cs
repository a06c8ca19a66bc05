/*
 * Schedules local reminders while the app is paused and cancels them when it resumes. AwakeEx
 * waits for the options, energy and localizer services, caches the product name and two localized
 * texts, creates the Android scheduler and clears pending notifications. OnApplicationPause
 * schedules reminders on pause, only when showNotifications is set, and cancels everything on
 * resume.
 */
using UnityEngine;
using System.Collections;
using TordeRel;
using TordeRel.LocalNotification;

namespace Game
{
	public class NotificationScheduler : InitializationBehaviour
	{
		private OptionsManager optionsManager;
		private EnergyManager energyManager;
		private Localizer localizer;

		private INotificationScheduler scheduler;

		private string title;
		private string energyMessage;
		private string comebackMessage;
		private string soundName = string.Empty;

		protected override IEnumerable AwakeEx()
		{
			yield return WaitAll(
				base.AwakeEx(),
				this.GetService(out this.optionsManager),
				this.GetService(out this.energyManager),
				this.GetService(out this.localizer));

			this.title = Application.productName;
			this.energyMessage = this.localizer.Text("LC_EnergyFull");
			this.comebackMessage = this.localizer.Text("LC_ComeBack");

			this.scheduler = new AndroidNotificationScheduler (
				"com.prime31.UnityPlayerNativeActivity");

			CancelAll();
		}

		private INotification Schedule(string title, string message, int delay)
		{
			return this.scheduler.Schedule(title, message, delay, soundName);
		}

		private void CancelAll()
		{
			if (this.scheduler == null)
				return;

			this.scheduler.CancelAll ();
		}

		private void OnApplicationPause(bool isPaused)
		{
			// Pause events that arrive before AwakeEx has created the scheduler are ignored.
			if (this.scheduler == null)
				return;

			if (isPaused)
			{
				if (optionsManager.showNotifications)
				{
					ScheduleNotification();
				}
			}
			else
			{
				CancelAll();
			}
		}

		private void ScheduleNotification()
		{
			int missingEnergy = energyManager.maximumEnergy - energyManager.energy;
			// Integer division: a maximum of 9 gives a limit of 4, so 5 missing points already
			// qualify.
			int missingEnergyNotificationLimit = energyManager.maximumEnergy / 2;
			
			//only notify about a refill if the missing energy is big
			//i.e. when half of the energy is lost
			if (missingEnergy > missingEnergyNotificationLimit)
			{
				// One regeneration period per missing point, e.g. 7 missing points at 300 s each
				// give a 2100 s delay.
				int sec = missingEnergy * energyManager.energyRegenerationDurationInSeconds;

				Schedule (title, energyMessage, sec);
			}

			// The comeback reminder is scheduled on every pause that reaches this method, whatever
			// the energy level.
			Schedule(title, comebackMessage, 258000);
		}
	}
}
