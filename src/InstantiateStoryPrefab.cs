/*
 * While this object is enabled, it keeps an instance of the current story's prefab as its child.
 * The instance is created on enable only when a story is set, and destroyed on disable.
 */
using TordeRel;
using System.Collections;

public class InstantiateStoryPrefab : InitializationBehaviour
{
	StoryManager storyManager;
	UnityEngine.GameObject instance;
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out storyManager));
	}

	protected override void OnEnableEx()
	{
		base.OnEnableEx();
		if(storyManager.story != null)
			instance = GameObjectHelper.Instantiate( storyManager.GetStoryPrefab(), this.transform );
	}

	protected override void OnDisableEx()
	{
		if(instance != null)
		{
			UnityEngine.GameObject.Destroy(instance);
			// Cleared so that a later disable with no new instance does not try to destroy it
			// again.
			instance = null;
		}
		base.OnDisableEx();
	}
}
