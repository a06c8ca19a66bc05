namespace TordeRel.LocalNotification
{
	/// <summary>A notification handed to the device by an INotificationScheduler.</summary>
	public interface INotification
	{
	}
}
