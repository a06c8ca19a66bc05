using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Facts of the Android system, asked through JNI from the running activity. Off Android there is no Java side,
    /// and each answer is empty.
    /// </summary>
    public static class AndroidHelper
    {
        /// <summary>The device's locale as Java writes it: language, "_", country ("en_US", "zh_TW").</summary>
        public static string GetSystemLanguage()
        {
            if (!IsAndroid())
            {
                return string.Empty;
            }
            using (var localeClass = new AndroidJavaClass("java.util.Locale"))
            using (var locale = localeClass.CallStatic<AndroidJavaObject>("getDefault"))
            {
                return locale.Call<string>("toString");
            }
        }

        /// <summary>The app's package name.</summary>
        public static string GetPackageName()
        {
            if (!IsAndroid())
            {
                return string.Empty;
            }
            using (var activity = GetActivity())
            {
                return activity.Call<string>("getPackageName");
            }
        }

        /// <summary>The package name of the store that installed the app; null if it was installed by hand.</summary>
        public static string GetPackageInstaller()
        {
            if (!IsAndroid())
            {
                return string.Empty;
            }
            using (var activity = GetActivity())
            using (var packageManager = activity.Call<AndroidJavaObject>("getPackageManager"))
            {
                return packageManager.Call<string>("getInstallerPackageName", activity.Call<string>("getPackageName"));
            }
        }

        /// <summary>Settings.Secure.ANDROID_ID: the device's id for this app's signing key.</summary>
        public static string GetAndroidID()
        {
            if (!IsAndroid())
            {
                return string.Empty;
            }
            using (var activity = GetActivity())
            using (var contentResolver = activity.Call<AndroidJavaObject>("getContentResolver"))
            using (var secure = new AndroidJavaClass("android.provider.Settings$Secure"))
            {
                return secure.CallStatic<string>("getString", contentResolver, "android_id");
            }
        }

        /// <summary>The advertising id of Google Play services.</summary>
        public static string GetAdvertisingID()
        {
            if (!IsAndroid())
            {
                return string.Empty;
            }
            using (var activity = GetActivity())
            using (var client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient"))
            using (var info = client.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", activity))
            {
                return info.Call<string>("getId");
            }
        }

        private static bool IsAndroid()
        {
            return Application.platform == RuntimePlatform.Android;
        }

        private static AndroidJavaObject GetActivity()
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
    }
}
