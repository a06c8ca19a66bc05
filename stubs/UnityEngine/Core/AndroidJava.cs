// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass (calls into Java through JNI): the stand-in phone's
// Java side answers the few system calls the game makes; anything else fails as a missing class or method would.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly Func<string, object[], object> members;

        /// <summary>Stand-in: an object of the named Java class whose members answer by name.</summary>
        internal AndroidJavaObject(string className, Func<string, object[], object> members) { this.members = members; }

        public T Call<T>(string methodName, params object[] args) { return (T)members(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)members(methodName, args); }
        public T GetStatic<T>(string fieldName) { return (T)members(fieldName, Array.Empty<object>()); }

        public void Dispose() { }
    }

    /// <summary>A Java class, for its static methods and fields.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, AndroidPhone.ClassMembers(className)) { }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The stand-in phone's system facts, as its Java side reports them; a start or a test may change them.</summary>
    public static class AndroidPhone
    {
        /// <summary>java.util.Locale.getDefault().toString(): language, "_", country.</summary>
        public static string Locale { get; set; } = "en_US";
        public static string PackageName { get; set; } = "com.tordeRel.game";
        /// <summary>The store that installed the app; null when it was installed by hand.</summary>
        public static string InstallerPackageName { get; set; } = "com.android.vending";
        public static string AndroidId { get; set; } = "5f2b9c0e7a41d386";
        public static string AdvertisingId { get; set; } = "3e8c1f52-9a7d-4b60-8e21-c4d5f6a7b890";

        private static readonly Dictionary<string, Func<string, object[], object>> classes = new Dictionary<string, Func<string, object[], object>>
        {
            { "com.unity3d.player.UnityPlayer", (name, args) => name == "currentActivity" ? Activity() : Missing("UnityPlayer", name) },
            { "java.util.Locale", (name, args) => name == "getDefault" ? new AndroidJavaObject("java.util.Locale", (n, a) => n == "toString" ? Locale : Missing("Locale", n)) : Missing("Locale", name) },
            { "android.provider.Settings$Secure", (name, args) => name == "getString" ? ((string)args[1] == "android_id" ? AndroidId : null) : Missing("Settings$Secure", name) },
            { "com.google.android.gms.ads.identifier.AdvertisingIdClient", (name, args) => name == "getAdvertisingIdInfo"
                ? new AndroidJavaObject("AdvertisingIdClient$Info", (n, a) => n == "getId" ? AdvertisingId : Missing("AdvertisingIdClient$Info", n)) : Missing("AdvertisingIdClient", name) },
        };

        internal static Func<string, object[], object> ClassMembers(string className)
        {
            if (!classes.TryGetValue(className, out var members)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return members;
        }

        private static AndroidJavaObject Activity()
        {
            return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity", (name, args) =>
            {
                switch (name)
                {
                    case "getPackageName": return PackageName;
                    case "getContentResolver": return new AndroidJavaObject("android.content.ContentResolver", (n, a) => Missing("ContentResolver", n));
                    case "getPackageManager":
                        return new AndroidJavaObject("android.content.pm.PackageManager", (n, a) =>
                            n == "getInstallerPackageName" ? ((string)a[0] == PackageName ? InstallerPackageName : null) : Missing("PackageManager", n));
                    default: return Missing("UnityPlayerActivity", name);
                }
            });
        }

        private static object Missing(string className, string member) { throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + member); }
    }
}
