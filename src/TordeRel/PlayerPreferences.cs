using UnityEngine;

namespace TordeRel
{
    /// <summary>Typed values kept in PlayerPrefs under a key, with a default for a key never set.</summary>
    public static class PlayerPreferences
    {
        /// <summary>A flag stored as the int 1 or 0.</summary>
        public class Bool
        {
            private readonly string key;
            private readonly bool defaultValue;

            public Bool(string key, bool defaultValue)
            {
                this.key = key;
                this.defaultValue = defaultValue;
            }

            public bool value
            {
                get { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
                set { PlayerPrefs.SetInt(key, value ? 1 : 0); }
            }
        }

        public class String
        {
            private readonly string key;
            private readonly string defaultValue;

            public String(string key, string defaultValue)
            {
                this.key = key;
                this.defaultValue = defaultValue;
            }

            public string value
            {
                get { return PlayerPrefs.GetString(key, defaultValue); }
                set { PlayerPrefs.SetString(key, value); }
            }
        }
    }
}
