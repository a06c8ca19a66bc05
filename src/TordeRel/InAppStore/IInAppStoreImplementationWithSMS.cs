namespace TordeRel.InAppStore
{
	/// <summary>
	/// An implementation that bills by SMS and confirms purchases with a code the player types in.
	/// </summary>
	public interface IInAppStoreImplementationWithSMS
	{
		/// <summary>
		/// The product waiting for a confirmation code, or null.
		/// </summary>
		InAppStoreProduct ShouldAskForConfirmationCode();

		/// <summary>
		/// The product the code confirmed, or null when the code was wrong.
		/// </summary>
		InAppStoreProduct ApplyConfirmationCode(string code);
	}
}
