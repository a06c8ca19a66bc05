// Stand-in for Unity's asset bundles and WWW: a bundle is a named set of prefabs that the start program registers
// (UnityEngine.StandIn.AssetBundles); WWW reads a file, or hands out the registered bundle named by the URL's last part.
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public T LoadAsset<T>(string name) where T : Object { return assets.TryGetValue(name, out var asset) ? asset as T : null; }

        /// <summary>Done in the next frame.</summary>
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest { asset = LoadAsset<T>(name) }; }

        /// <summary>With true, the objects loaded from the bundle are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var asset in assets.Values) Destroy(asset);
            assets.Clear();
        }
    }

    public class AssetBundleRequest : YieldInstruction
    {
        public Object asset { get; internal set; }
    }

    /// <summary>Loads at once; yielding it waits a frame, as a download would.</summary>
    public class WWW : YieldInstruction
    {
        private readonly string url;

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public byte[] bytes { get; }
        public string error { get; }

        /// <summary>The registered bundle named by the last part of the URL.</summary>
        public AssetBundle assetBundle { get { return AssetBundles.Open(Path.GetFileName(url)); } }

        /// <summary>Frees the download; a bundle taken from it stays loaded.</summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The asset bundles of the build, each a named set of prefabs made by the start program.</summary>
    public static class AssetBundles
    {
        private static readonly Dictionary<string, Dictionary<string, Object>> registered = new Dictionary<string, Dictionary<string, Object>>();

        /// <summary>Adds a bundle whose prefabs are found by their names.</summary>
        public static void Register(string bundleName, params GameObject[] prefabs)
        {
            var assets = new Dictionary<string, Object>();
            foreach (var prefab in prefabs) assets[prefab.name] = prefab;
            registered[bundleName] = assets;
        }

        internal static AssetBundle Open(string bundleName)
        {
            if (!registered.TryGetValue(bundleName, out var assets)) { Debug.LogError("AssetBundle " + bundleName + " not found"); return null; }
            var bundle = new AssetBundle { name = bundleName };
            foreach (var asset in assets) bundle.assets.Add(asset.Key, asset.Value);
            return bundle;
        }
    }
}
