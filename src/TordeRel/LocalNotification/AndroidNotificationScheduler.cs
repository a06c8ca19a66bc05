using DeviceNotificationSdk;

namespace TordeRel.LocalNotification
{
	/// <summary>
	/// Local notifications on Android. Tapping one opens the activity named at construction.
	/// </summary>
	public class AndroidNotificationScheduler : INotificationScheduler
	{
		private class AndroidNotification : INotification
		{
			public readonly int id;

			public AndroidNotification(int id)
			{
				this.id = id;
			}
		}

		private readonly string activityClassName;

		public AndroidNotificationScheduler(string activityClassName)
		{
			this.activityClassName = activityClassName;
		}

		public INotification Schedule(string title, string message, int delaySeconds, string soundName)
		{
			// The device takes null for its default sound.
			var sound = string.IsNullOrEmpty(soundName) ? null : soundName;
			return new AndroidNotification(
				DeviceNotifications.Schedule(activityClassName, title, message, delaySeconds, sound));
		}

		public void CancelAll()
		{
			DeviceNotifications.CancelAll(activityClassName);
		}
	}
}
