using UnityEngine;
using System.Collections;
using TordeRel;
using TordeRel.Coroutines;
using System.Collections.Generic;


    /// <summary>
    /// This is a GameObject-Component that can be put in front of a GameObject hierarchy to seperate its content to
    /// an AssetBundle.
    /// </summary>
    public class AssetBundleContainer : SyncInitializationBehaviour
    {
        public string bundleName;
        public AssetBundle bundle;

        public bool allowCache;
        public bool loadAsync;
        public bool showDebugLog;

        public bool allowCachingObjects;

        /// <summary>
        /// Maps object names to loaded prefabs. A null value marks a load that is still in
        /// progress, so a second caller waits instead of loading the same object again.
        /// </summary>
        private Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

        protected override void OnDestroyEx()
        {
            base.OnDestroyEx();

            Unload();
        }

        private void Log(string text)
        {
            if (showDebugLog)
                Debug.Log(text);
        }

        protected override System.Collections.IEnumerable Sync(CustomCoroutines.SyncMode mode)
        {
            Log("--Started Loading Asset-Bundle: " + bundleName);
            yield return StartCoroutine(LoadBundleFile(bundleName));
            // A failed load removes this component, which in turn unloads and deregisters it
            // through OnDestroyEx.
            if (bundle == null)
            {
                Debug.LogError("--Error:Loading Bundle " + bundleName + " failed!");
                Destroy(this);
                yield break;
            }
            Log("--Loading Asset-Bundle " + bundleName + " done!");
        }

        
        public IEnumerable LoadObjectFromBundle(string objectName, System.Action<GameObject> onLoadComplete)
        {
            GameObject obj = null;

            // A cached name whose value is still null is being loaded by another call; poll once
            // per frame until it fills in, or until that load found nothing and removed the name.
            if (allowCachingObjects && cache.ContainsKey(objectName))
            {
                while (cache.ContainsKey(objectName) && cache[objectName] == null)
                    yield return null;
                cache.TryGetValue(objectName, out obj);
            }
            else
            {
                // Reserve the name before the first yield so concurrent calls for the same object
                // take the waiting branch above.
                if (allowCachingObjects)
                    cache.Add(objectName, null);

                if (loadAsync)
                {
                    AssetBundleRequest request = bundle.LoadAssetAsync<GameObject>(objectName);
                    yield return request;
                    obj = request.asset as GameObject;
                }
                else
                    obj = bundle.LoadAsset<GameObject>(objectName);


                // A load that found nothing frees the name, so that no caller waits for it.
                if(allowCachingObjects && obj == null)
                    cache.Remove(objectName);
                else if(allowCachingObjects)
                    cache[objectName] = obj;
            }

            // A missing object is only logged; onLoadComplete is not called, so callers must not
            // rely on it firing.
            if (obj == null)
            {
                Debug.LogError("Object not found in AssetBundle: " + objectName);
                yield break;
            }

            if (onLoadComplete != null)
            {
                onLoadComplete(obj);
            }
        }

        IEnumerable LoadBundleFile(string bundleName)
        {
            try
            {
                WWW www = null;
                if (allowCache)
                {
                    // Version 1 is fixed, so a changed bundle file under the same name will keep
                    // being served from the cache.
                    www = WWW.LoadFromCacheOrDownload(Application.streamingAssetsPath + AssetBundleLoader.assetBundlesPath + bundleName, 1);
                }
                else
                {
                    www = new WWW(Application.streamingAssetsPath + AssetBundleLoader.assetBundlesPath + bundleName);
                }
                yield return www;
                bundle = www.assetBundle;
                www.Dispose();
            }
            finally { }
        }


        /// <summary>
        /// Unloads the AssetBundle and deletes the object.
        /// </summary>
        public void Unload()
        {
            // Unload(true) also destroys every object already loaded from this bundle, including
            // instances still in use.
            if (bundle != null)
                bundle.Unload(true);
            AssetBundleLoader.bundles.Remove(this);
            Destroy(this);
        }
    }
