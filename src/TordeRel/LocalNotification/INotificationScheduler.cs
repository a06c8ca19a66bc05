namespace TordeRel.LocalNotification
{
	/// <summary>Schedules the game's local notifications on the device.</summary>
	public interface INotificationScheduler
	{
		/// <summary>Shows the notification after delaySeconds; an empty soundName plays the device's default sound.</summary>
		INotification Schedule(string title, string message, int delaySeconds, string soundName);

		/// <summary>Cancels every notification of the app not shown yet, also those of earlier sessions.</summary>
		void CancelAll();
	}
}
