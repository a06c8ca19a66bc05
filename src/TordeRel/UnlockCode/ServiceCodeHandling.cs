namespace TordeRel.UnlockCode
{
	/// <summary>
	/// The app's settings for the service code system: service codes are only valid for this app id,
	/// product line, code version and app version.
	/// </summary>
	public static class ServiceCodeHandling
	{
		public static int appID;
		public static string productLine;
		public static int codeVersion;
		public static int codeVersionSecret;
		public static int appVersionMajor;
		public static int appVersionMinor;
	}
}
