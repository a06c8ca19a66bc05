using UnityEngine;

namespace TordeRel
{
    public static class PlatformHelper
    {
        /// <summary>The store platforms the game tells apart.</summary>
        public enum Platform
        {
            Android,
            IOS,
            /// <summary>Desktop players and the editor.</summary>
            Other
        }

        /// <summary>The platform a Unity runtime platform belongs to.</summary>
        public static Platform GetPlatform(RuntimePlatform runtimePlatform)
        {
            switch (runtimePlatform)
            {
                case RuntimePlatform.Android:
                    return Platform.Android;
                case RuntimePlatform.IPhonePlayer:
                    return Platform.IOS;
                default:
                    return Platform.Other;
            }
        }
    }
}
