/*
 * Lays out the targets of every level package along named paths and builds one UI node object per
 * target. Each Sync waits for the end of the frame, then CalculateWorldPositionOfLevelButtons
 * gives targets sequential map ids, registers unseen targets in nodePositions and spaces all
 * registered targets evenly along their paths; CreateNewLevelButtonObjects then instantiates
 * prefabs only for targets still missing from nodeObjects. The two dictionaries persist across
 * Syncs. AwakeEx must fetch both services first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;
using TordeRel.Coroutines;

public class LevelButtonsCreator : AGundalfLoadingManagerSyncIniBehaviour {
	[Serializable]
	public class LevelNodePrefab {
		public TargetInfo.TargetType targetType;
		public GameObject prefab;
	}

	[Serializable]
	public class PathNodeCount {
		public Game.Path path;
		public int NodeCount;
		[NonSerialized]
		public int curCnt;
	}

	public GameObject parent;
	public RectTransform contentRect;
	[SerializeField]
	private List<LevelNodePrefab> targetNodePrefabs = new List<LevelNodePrefab>();
	public List<PathNodeCount> paths;

	private LevelPackages levelPackages;
	private TargetManager targetManager;

	private Dictionary<TargetInfo, Vector2> nodePositions = new Dictionary<TargetInfo, Vector2>();
	private Dictionary<TargetInfo, GameObject> nodeObjects = new Dictionary<TargetInfo, GameObject>();

	public Vector2 getWorldPositionOfLevel(TargetInfo linfo) {
		// The dictionary indexer throws for a target that has not been placed yet.
		return nodePositions[linfo];
	}

	public Vector3 getCanvasPositionOfTargetNode(TargetInfo info) {
		if (nodeObjects.Keys.Contains(info)) {
			return nodeObjects[info].GetComponent<RectTransform>().anchoredPosition;
		}
		// Returns zero for a target whose node object has not been built.
		return Vector3.zero;
	}

	// Use this for initialization
	protected override System.Collections.IEnumerable AwakeEx() {
		yield return WaitAll(base.AwakeEx(),
			GetService(out levelPackages),
			GetService(out targetManager));
	}

	public void CalculateWorldPositionOfLevelButtons() {
		TargetInfo target = null;
		TargetInfo selectedTarget = null;
		// Ids start at 1 and advance only for targets whose path is found, in package order, then
		// target order.
		int id = 1;
		
		// Set targets in the level packages and fill targets with positions in world
		for(int l=0; l<levelPackages.levelPackages.Count; l++)
		for (int i = 0; i < levelPackages.levelPackages[l].targets.Count; i++) {
			using (Initializer.Lock()) {
				target = levelPackages.levelPackages[l].targets[i];

				var path = paths.FirstOrDefault(x => x.path.gameObject.name.Equals(target.pathName));
				if (path == null) {
					Debug.LogError("Path not found: "+target.pathName);
					continue;
				}

				target.assignedIdAtMap = id;
				if (target.IsTargetUnlocked() && target.GetTargetType()!=TargetInfo.TargetType.BARRIER && target.GetTargetType()!=TargetInfo.TargetType.REWARD) {
					// A later qualifying target overwrites an earlier one, so the last unlocked
					// level or story target is kept.
					selectedTarget = target;
				}

				++id;
				// A repeated Sync finds its targets placed already; they keep their place and count.
				if (nodePositions.ContainsKey(target)) {
					continue;
				}
				nodePositions.Add(target, Vector2.zero);
				path.NodeCount++;
			}
		}
		// Adding two paths whose GameObjects share a name throws here.
		Dictionary<string, PathNodeCount> pathsByName = new Dictionary<string, PathNodeCount>();
		for (int j = 0; j < paths.Count; j++) {
			paths[j].curCnt = 0;
			pathsByName.Add(paths[j].path.gameObject.name, paths[j]);
		}

		foreach(var targetInfo in nodePositions.Keys.ToList()) {
			// Each key here passed the same name match when it was registered, so this lookup
			// finds it.
			var path = pathsByName[targetInfo.pathName];

			// Even spacing along the path: a length of 100 with 5 nodes gives 25 per step, so the
			// third node (curCnt 2) with bias 0.5 sits at 62.5. A lone node takes the whole length as
			// its step.
			float posX = path.path.lengthOfPath / Mathf.Max(path.NodeCount-1, 1);

			nodePositions[targetInfo] = path.path.PathToWorldPosition(posX * path.curCnt + targetInfo.pathPositionBias * posX);
			path.curCnt++;
		}

		// An existing selection is left untouched, so only the first Sync that finds none picks
		// one.
		if (targetManager.SelectedTarget == null) {
			targetManager.SetSelectedTarget(selectedTarget, false, 0.0f);
		}
	}

	public TargetInfo GetTargetObjectByTargetName(string name) {
		// First throws when no placed target has this name.
		return this.nodePositions.First(x => x.Key.name == name).Key;
	}

	private System.Collections.IEnumerable CreateNewLevelButtonObjects() {
		List<KeyValuePair<TargetInfo, Vector2>> newLevelButtons =
			nodePositions.Where(x => !nodeObjects.ContainsKey(x.Key)).ToList();

		RectTransform parentRect = parent.GetComponent<RectTransform>();
		
		for (int i = 0; i < newLevelButtons.Count; ++i) {
			var current = newLevelButtons[i];
			using (Initializer.Lock()) {
				var info = current.Key;
				var pos = current.Value;
				var type = info.GetTargetType();
				var prefab = targetNodePrefabs.FirstOrDefault(p => p.targetType == type);
				if (prefab == null) {
					Debug.LogError("No prefab found for level node type " + type);
					continue;
				}
				var lObj = prefab.prefab.Instantiate(parentRect, name: info.name);
				var rT = lObj.GetComponent<RectTransform>();
				// The world position is set first, then local z is forced to -10 while local x and
				// y stay as they are.
				rT.position = new Vector3(pos.x, pos.y);
				rT.localPosition = new Vector3(rT.localPosition.x, rT.localPosition.y, -10.0f);

				switch (type) {
					case TargetInfo.TargetType.LEVEL:
						// Level nodes show their index, and barrier nodes show their trophy cost,
						// through targetInfo.
						info.targetInfo = ((LevelTargetInfo)info).index.ToString();
						var lRB = lObj.GetComponent<LevelRootBinding>();
						lRB.SetImmediate(info as LevelTargetInfo);
						break;
					case TargetInfo.TargetType.STORY:
						var sRB = lObj.GetComponent<StoryRootBinding>();
						sRB.SetImmediate(info as StoryTargetInfo);
						break;
					case TargetInfo.TargetType.BARRIER:
						info.targetInfo = (info as BarrierTargetInfo).trophyCost.ToString();
						var bRB = lObj.GetComponent<BarrierRootBinding>();
						bRB.SetImmediate(info as BarrierTargetInfo);
						break;
					case TargetInfo.TargetType.REWARD:
						break;
				}
				

				var tRB = lObj.GetComponent<TargetRootBinding>();
				tRB.SetImmediate(info);

				// A target skipped for lack of a prefab is never added here, so every later Sync
				// tries it again.
				nodeObjects.Add(info, lObj);
			}
		}
		yield break;
	}

	// Execute when loading manager requests
	protected override System.Collections.IEnumerable Sync(CustomCoroutines.SyncMode mode) {
		yield return new WaitForEndOfFrame();

		// Positions must be computed first, because object creation reads them from nodePositions.
		CalculateWorldPositionOfLevelButtons();
		yield return CreateNewLevelButtonObjects();
	}
}
