using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel.Coroutines.CustomCoroutines;
using TordeRel;
using UnityEngine;

public class AssetBundleLoader : SyncInitializationBehaviour
{
    public static string assetBundlesPath = "/Project/AssetBundles/";

    [HideInInspector]
    public bool allowCache;

    public bool loadAsync;

    public static List<AssetBundleContainer> bundles = new List<AssetBundleContainer>();

    private AssetBundleContainer characterBundle;

    public List<string> persistentBundles = new List<string>();

    public bool showDebugLog = true;

    public bool allowCachingObjects = true;


    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        StartSyncronization(SyncMode.Parallel);
    }

    private void Log(string text)
    {
        if (showDebugLog)
        {
            Debug.Log(text);
        }
    }

    /// <summary>
    /// Loads an assetbundle whose name has a variant, for example "character.research". The bundle name itself does NOT changes.
    /// Example: The loaded bundle is named "character.a", then you can load bundle "character.b" into the same container. Now the loaded variant-bundle is "character.b".
    /// If you wish to load multiple Variant-Bundles, use this function multiple times!
    /// </summary>
    public IEnumerable LoadVariantBundle(string bundleName, System.Action OnComplete = null)
    {
        // The last character is excluded, so a dot only at the end does not count as a variant;
        // an empty name makes Substring throw.
        if (!bundleName.Substring(0, bundleName.Length - 1).Contains("."))
        {
            Log("No bundle variant found in " + bundleName);
            yield break;
        }

        // Base name and variant split at the last dot: "character.research" gives bundle
        // "character" and variant "research".
        string bundle = bundleName.Substring(0, bundleName.LastIndexOf('.'));
        string variant = bundleName.Substring(bundleName.LastIndexOf('.') + 1, bundleName.Length - (bundleName.LastIndexOf('.') + 1));

        Log("Loading Bundle-Variant " + bundleName);

        // Do we have an Variant of this Bundle currently loaded?
        var currentlyLoadedVariantOfBundle = bundles.FirstOrDefault(x => x.bundleName.Contains(".") && x.bundleName.Substring(0, x.bundleName.LastIndexOf('.')).Equals(bundle));

        if (currentlyLoadedVariantOfBundle != null)
        {
            // Is it the same variant?
            if (!currentlyLoadedVariantOfBundle.bundleName.Substring(currentlyLoadedVariantOfBundle.bundleName.LastIndexOf('.') + 1, currentlyLoadedVariantOfBundle.bundleName.Length - (currentlyLoadedVariantOfBundle.bundleName.LastIndexOf('.') + 1)).Equals(variant))
            {
                //NOT the same bundle. Unload
                Log("Unloading Bundle-Variant " + currentlyLoadedVariantOfBundle.bundle.name);
                // The old variant is unloaded before the new one is requested, so both never stay
                // loaded together.
                currentlyLoadedVariantOfBundle.Unload();
            }
            else
            {
                //Same bundle, don't unload
                Log("Same Variant already loaded!");

                // OnComplete runs on every non-early-exit path, including when the requested
                // variant is already loaded.
                if (OnComplete != null)
                {
                    OnComplete();
                }

                yield break;
            }
        }

        var container = LoadAssetBundle(bundleName);
        yield return WaitForServiceSync(container);

        if (OnComplete != null)
        {
            OnComplete();
        }
    }

    public IEnumerable LoadCharacterBundle(string bundleName, System.Action onDone)
    {
        // Only one character bundle is kept; the previous one is unloaded before the new name is
        // loaded, even if the name is the same.
        if (characterBundle != null)
        {
            Log("Unloading Bundle " + characterBundle.bundle.name);
            characterBundle.Unload();
            characterBundle = null;
        }

        Log("Loading Bundle " + bundleName);
        characterBundle = LoadAssetBundle(bundleName);
        yield return WaitForServiceSync(characterBundle);

        onDone.InvokeNullChecked();
    }

    public void UnloadBundle(string bundleName)
    {
        var container = bundles.FirstOrDefault(x => x.bundleName.Equals(bundleName));

        if (container != null)
        {
            container.Unload();
        }
    }

    public void LoadGameObjectFromAssetBundleExtern(string bundleName, string objectName, System.Action<GameObject> onLoadComplete)
    {
        StartCoroutine(LoadGameObjectFromAssetBundle(bundleName, objectName, onLoadComplete));
    }

    public IEnumerable LoadGameObjectFromAssetBundle(string bundleName, string objectName, System.Action<GameObject> onLoadComplete)
    {
        var container = LoadAssetBundle(bundleName);

        yield return WaitForServiceSync(container);

        // Load GameObject
        yield return container.LoadObjectFromBundle(objectName, onLoadComplete);
    }

    AssetBundleContainer LoadAssetBundle(string bundleName)
    {
        // bundles is static, so a container created by any loader is reused here by exact name and
        // not loaded twice.
        var container = bundles.FirstOrDefault(x => x.bundleName.Equals(bundleName));

        // Find AssetBundle
        if (container == null)
        {
            // Create AssetBundle Container
            using (Initializer.Lock())
            {
                // Container creation and registration happen under Initializer.Lock so the new
                // container is in the list before its initialization starts.
                container = gameObject.AddComponent<AssetBundleContainer>();
                container.bundleName = bundleName;
                container.allowCache = this.allowCache;
                container.loadAsync = this.loadAsync;
                container.showDebugLog = this.showDebugLog;
                container.allowCachingObjects = this.allowCachingObjects;

                bundles.Add(container);
            }

            // Returns immediately; callers must wait on the container with WaitForServiceSync
            // before using it.
            Initializer.StartInitialization(container, true);

            // Load AssetBundle
            container.StartSyncronization(SyncMode.Parallel);
        }

        return container;
    }

    protected override IEnumerable Sync(SyncMode mode)
    {
        // For Each Persistent Bundle
        foreach (var bundle in persistentBundles)
        {
            // Load AssetBundle
            Log("Preloading Bundle " + bundle);

            // Names with a dot are treated as variants so a persistent variant replaces any other
            // loaded variant of the same base.
            if (bundle.Contains("."))
            {
                StartCoroutine(LoadVariantBundle(bundle, null));
            }
            else
            {
                LoadAssetBundle(bundle);
            }
        }

        // Wait for Initialization of all Bundles
        while (bundles.Exists(x => x.SyncState != SyncState.Aborted && x.SyncState != SyncState.Done))
        {
            yield return null;
        }
    }
}
