// Stand-in for Unity's UnityEngine.Application (an Android player, not the editor), Screen and TextAsset.
using System.Collections.Generic;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage { Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Polish = 27, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, Unknown = 42 }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get; internal set; }
        public static string streamingAssetsPath { get; internal set; }
        public static string dataPath { get { return streamingAssetsPath; } }
        public static string productName { get; internal set; } = "Game";
        /// <summary>The language of the stand-in phone's locale (AndroidPhone.Locale, "de_DE"); Unknown for one the enum lacks.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string code = AndroidPhone.Locale.Split('_')[0];
                return languagesByCode.TryGetValue(code, out var language) ? language : SystemLanguage.Unknown;
            }
        }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The ISO 639-1 code of each language that SystemLanguage names.</summary>
        private static readonly Dictionary<string, SystemLanguage> languagesByCode = new Dictionary<string, SystemLanguage>
        {
            { "zh", SystemLanguage.Chinese }, { "nl", SystemLanguage.Dutch }, { "en", SystemLanguage.English }, { "fr", SystemLanguage.French },
            { "de", SystemLanguage.German }, { "it", SystemLanguage.Italian }, { "ja", SystemLanguage.Japanese }, { "ko", SystemLanguage.Korean },
            { "pl", SystemLanguage.Polish }, { "pt", SystemLanguage.Portuguese }, { "ru", SystemLanguage.Russian }, { "es", SystemLanguage.Spanish },
            { "tr", SystemLanguage.Turkish },
        };

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        /// <summary>The player quits after the current frame.</summary>
        public static void Quit() { Player.QuitRequested = true; }
    }

    /// <summary>A phone held upright.</summary>
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 420f; } }
    }

    public class TextAsset : Object
    {
        private readonly byte[] content;

        public TextAsset(string text) { content = Encoding.UTF8.GetBytes(text); }

        /// <summary>Stand-in: an asset with the bytes of a file, as the editor imports one.</summary>
        public TextAsset(byte[] bytes) { content = bytes; }

        public byte[] bytes { get { return content; } }
        public string text { get { return Encoding.UTF8.GetString(content); } }
    }
}
