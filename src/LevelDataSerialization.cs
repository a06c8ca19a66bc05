/*
 * Rebuilds a level's object hierarchy from serialized level data when Sync runs.
 * BuildLevelFromLeveldata waits for the selected level's full data, loads the theme variant
 * bundle, replaces the root object and starts loading each top-level serialized prefab from the
 * prefab bundle. Each prefab stays in loadingObjects until its load callback instantiates it,
 * files it under folder objects taken from its name path, restores marked field and property
 * values by reflection, and queues its own child prefabs the same way. Once loadingObjects holds
 * no non-null entry, the static completion event is raised for all collected listeners and then
 * cleared.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using TordeRel;

[ExecuteInEditMode]
public class LevelDataSerialization : AGundalfLoadingManagerSyncIniBehaviour
{
	/// <summary>
	/// Used both to find and destroy a root left from an earlier build and to name the fresh root.
	/// </summary>
	public const string levelObjectsRootName = "LevelObjectsRoot";
	private const string prefabBundleName = "prefabsbundle";

    public GameObject levelObjectsRoot;

    public List<SerializedLevelPrefab> loadingObjects = new List<SerializedLevelPrefab>();
	/// <summary>
	/// Static, so it is shared by every instance; it gathers each listener's OnLevelDeserialized
	/// during a build and is set to null after being raised, so each handler runs once.
	/// </summary>
	private static event Action OnAllDeserializationComplete;

	private AssetBundleLoader loader;
    public IBinding<LevelTargetInfo> selectedLevelBinding;

    override protected IEnumerable AwakeEx()
    {
        // The loader and level binding are resolved before the base AwakeEx runs.
        yield return WaitAll(
		this.GetService(ref loader),
		this.GetService(ref selectedLevelBinding));

        yield return WaitAll(base.AwakeEx());

    }

	IEnumerable BuildLevelFromLeveldata()
	{
		//Wait for the level data to be loaded..
		bool loaded = false;
		// The callback only sets a flag; the loop below yields until the callback has run.
		selectedLevelBinding.Data.LoadFullLevelData(false, () => 
		{
			loaded = true;
		});

		while(!loaded)
			yield return null;

		//Load asset bundles..
		yield return LoadLevelObjectsFromAssetBundles();
	}

    public IEnumerable LoadLevelObjectsFromAssetBundles()
    {
        // The theme variant bundle is loaded before any prefab is requested.
        yield return RefreshLoadedAssetBundles();

        using (Initializer.Lock())
        {
            StartLoadingObjects(selectedLevelBinding.Data.sLevelData, loader);
            // Child prefabs are added to the list while their parents are instantiated, so this
            // only ends once the whole tree has finished loading; null entries are ignored.
            while (loadingObjects.Exists(x => x != null))
            {
                yield return null;
            }
            if (OnAllDeserializationComplete != null)
            {
                OnAllDeserializationComplete();
                OnAllDeserializationComplete = null;
            }
        }
    }

    IEnumerable RefreshLoadedAssetBundles()
    {
        // The variant name is appended, so a variant of "forest" requests "themesbundle.forest".
        yield return loader.LoadVariantBundle("themesbundle." + this.selectedLevelBinding.Data.sLevelData.levelThemeVariant);
    }

	protected override void OnDestroyEx()
	{
		base.OnDestroyEx();
		loader.UnloadBundle(prefabBundleName);
	}
    private void StartLoadingObjects(SerializedLevelData levelData, AssetBundleLoader loader)
    {
        // The previous root is removed with DestroyImmediate so it is gone before the new root of
        // the same name is created.
        levelObjectsRoot = GameObject.Find(levelObjectsRootName);
        if (levelObjectsRoot != null)
        {
            DestroyImmediate(levelObjectsRoot);
        }
        levelObjectsRoot = new GameObject(levelObjectsRootName);
		using(Initializer.Lock())
		{
			LoadLevelPrefabsRec(levelData.levelObjects, levelObjectsRoot.transform, loader);
		}
    }
    private void LoadLevelPrefabsRec(List<SerializedLevelPrefab> prefs, Transform parent, AssetBundleLoader loader)
    {
        for (int i = 0; i < prefs.Count; i++)
        {
            // The entry is added before its load starts, so the matching Remove still finds it
            // even if the callback runs before StartCoroutine returns.
            loadingObjects.Add(prefs[i]);
            LoadGameObject(prefs[i], (go, slp) =>
            {
                // A failed load gives a null object, which becomes an empty name; the callback
                // still runs so the entry can leave the list.
                OnLevelPrefabLoaded(go, new InstantiatedPrefab(go == null ? string.Empty : go.name, slp), parent, loader);
            }, loader);
        }
    }

    private void OnLevelPrefabLoaded(GameObject go, InstantiatedPrefab pref, Transform parent, AssetBundleLoader loader)
    {

        if (go != null)
            InstantiateLevelObject(go, pref, parent, loader);

        // This runs whether or not the load succeeded, so a missing prefab cannot keep the wait
        // loop going; List.Remove drops the first equal entry.
        loadingObjects.Remove(pref.slp);
    }

    public void LoadGameObject(SerializedLevelPrefab slp, System.Action<GameObject, SerializedLevelPrefab> OnLoaded, AssetBundleLoader loader)
    {
        // Only the text after the last '/' names the asset, so "Walls/Left/Door" loads "Door";
        // with no slash, LastIndexOf gives -1 and the whole name is used.
        StartCoroutine(loader.LoadGameObjectFromAssetBundle(prefabBundleName,
            slp.prefabName.Substring(slp.prefabName.LastIndexOf("/") + 1), go =>
            {
                if (OnLoaded != null)
                {
                    OnLoaded(go, slp);
                }
            }));
    }

    public void InstantiateLevelObject(GameObject prefab, InstantiatedPrefab pref, Transform parent, AssetBundleLoader loader)
    {
        //Rejoin prefab
        GameObject currentlyLoadedObject = prefab.Instantiate(parent, pref.slp.position, Quaternion.Euler(pref.slp.rotation), pref.slp.scale);

        if (pref.slp.prefabName.Contains("/"))
        {
            // The folder part of the name is walked level by level. For "Walls/Left/Door" this
            // finds or creates "Walls" under the parent, then "Left" under that, so prefabs with
            // the same path share folder objects.
            var strings = pref.slp.prefabName.Substring(0, pref.slp.prefabName.LastIndexOf("/")).Split('/');
            for (int i = 0; i < strings.Length; i++)
            {
                Transform t = parent.Find(strings[i]);
                if (t == null)
                {
                    GameObject p = new GameObject(strings[i]);
                    p.transform.SetParent(parent, false);
                    t = p.transform;
                }
                parent = t;
            }
        }
        // With worldPositionStays false, the position, rotation and scale given at instantiation
        // are kept as local values under the folder.
        currentlyLoadedObject.transform.SetParent(parent, false);

        pref.instance = currentlyLoadedObject;

		// Listeners are gathered, including inactive ones, before any child prefab exists, so
		// children's listeners are picked up later by their own calls to this method.
		ILevelDeserializationListener[] listeners = currentlyLoadedObject.GetComponentsInChildren<ILevelDeserializationListener>(true);

		DeSerializeComponentValues(currentlyLoadedObject, pref, loader);

        LoadLevelPrefabsRec(pref.slp.childPrefabs, currentlyLoadedObject.transform, loader);

		// At this point component values are restored but child prefabs may still be loading;
		// OnLevelDeserialized is only raised after the whole level is done.
		for (int i = 0; i < listeners.Length; i++) {
			listeners [i].OnObjectDeserialized ();
			OnAllDeserializationComplete += listeners [i].OnLevelDeserialized;
		}
    }
	private void DeSerializeComponentValues(GameObject go, InstantiatedPrefab pref, AssetBundleLoader loader, GameObject root = null)
	{
		if (root == null) {
			root = go;
		}

		// Only components whose exact class carries SerializeWithLevelAttribute are restored; null
		// entries from missing scripts are skipped.
		var compos = go.GetComponentsInChildren<Component>(true).Where(cmp => cmp != null && cmp.GetType().IsDefined(typeof(SerializeWithLevelAttribute), false));
		foreach(var comp in compos) {
			// The lookup key is the object's path from the root, then the full type name, then any
			// value of a public field named optPostFix. Example: type Foo on child "A" of root
			// child "B" with optPostFix "2" gives "/B/A/Foo2".
			var prefComp = pref.slp.prefabComponentsWithSerializedSettings.Find (x => x.internalComponentPath.Equals (getPrefabComponentPath (comp.gameObject, root) + comp.GetType ().ToString () + (comp.GetType ().GetField ("optPostFix") != null ? comp.GetType ().GetField ("optPostFix").GetValue (comp) : string.Empty)));
			if (prefComp == null) {
				Debug.LogWarning("Component \"" + comp.GetType() + "\" is marked as \"SerializeWithLevelAttribute\" but no data was found in level-file! Component will have default Values!", comp.gameObject);
				continue;
			}

            var fields = comp.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(field => field.IsDefined(typeof(SerializeFieldWithLevelAttribute), false)).ToList();
            var properties = comp.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(prop => prop.IsDefined(typeof(SerializeFieldWithLevelAttribute), false)).ToList();

			foreach(FieldInfo fInfo in fields)
			{
                var finfoAttr = Attribute.GetCustomAttribute(fInfo, typeof(SerializeFieldWithLevelAttribute)) as SerializeFieldWithLevelAttribute;
                // Saved settings are matched to members by the attribute's internalID, not by
                // member name.
                var prefCompSetting = prefComp.serializedComponentSettings.Find(x => x.internalFieldID == finfoAttr.internalID);
                if (prefCompSetting == null)
				{
                    Debug.LogWarning("Field \"" + fInfo.Name + "\" of Component \"" + comp.name + "\" is marked as \"SerializeFieldWithLevelAttribute\" but no data was found in level-file! Field will have default Value!", comp);
					continue;
				}
				// The target type is the runtime type of the field's current value, so that value
				// must be non-null before deserializing.
				var sObj = new UnitySerializer(prefCompSetting.fieldData);
				fInfo.SetValue(comp, sObj.Deserialize(fInfo.GetValue(comp).GetType(), comp));
			}
			foreach (PropertyInfo pInfo in properties) {
				var finfoAttr = Attribute.GetCustomAttribute(pInfo, typeof(SerializeFieldWithLevelAttribute)) as SerializeFieldWithLevelAttribute;
				var prefCompSetting = prefComp.serializedComponentSettings.Find (x => x.internalFieldID == finfoAttr.internalID);
				if (prefCompSetting == null) {
					Debug.LogWarning("Property \"" + pInfo.Name + "\" of Component \"" + comp.name + "\" is marked as \"SerializeFieldWithLevelAttribute\" but no data was found in level-file! Property wont be set!", comp);
					continue;
				}
				var sObj = new UnitySerializer(prefCompSetting.fieldData);
				pInfo.SetValue(comp, sObj.Deserialize(pInfo.GetValue(comp, null).GetType(), comp), null);
			}
		}
	}
	public static string getPrefabComponentPath(GameObject cur, GameObject root)
	{
		// Builds the path by recursion up to root: root gives "/", a child "X" gives "/X/", and
		// "Y" under it gives "/X/Y/". cur must be root or one of its descendants.
		return root == cur ? "/" : getPrefabComponentPath(cur.transform.parent.gameObject, root) + cur.name + "/";
	}

	protected override System.Collections.IEnumerable Sync(TordeRel.Coroutines.CustomCoroutines.SyncMode mode)
	{
		// Yields once before the level build starts.
		yield return null;

		yield return StartCoroutine(BuildLevelFromLeveldata());
	}
}

/// <summary>
/// Pairs a serialized prefab entry with the object created from it; instance is filled in by
/// InstantiateLevelObject.
/// </summary>
public class InstantiatedPrefab
{
    //For new objects not instantiated through deserialization or editor objects just fill prefabName
    public InstantiatedPrefab(string prefabName, SerializedLevelPrefab slp = null, SerializedLevelPrefab editorSlp = null)
    {
        this.prefabName = prefabName;
        this.slp = slp;
        this.editorSlp = editorSlp;
    }
    public GameObject instance;
    public string prefabName;
    public SerializedLevelPrefab slp;
	public SerializedLevelPrefab editorSlp;
}
