/*
 * Singleton that holds the current story and returns the serialized prefab whose name equals the
 * story's name, or null when none matches.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class StoryManager : TordeRel.SingletonInitializationBehaviour<StoryManager>
{
	public StoryTargetInfo story { get; set; }

	[SerializeField]
	List<GameObject> storyPrefabs = new List<GameObject>();

	public GameObject GetStoryPrefab()
	{
		if (story == null) return null;
		return storyPrefabs.FirstOrDefault(p => p.name == story.name);
	}
}
