/*
 * Scrolls the map content so the selected target sits in the middle of the view. When loading is
 * in progress it jumps straight there; otherwise it animates along an AnimationCurve. On awake it
 * waits for its services, subscribes to target selection and builds a per-path table of lowest and
 * highest map ids. Each selection restarts the Sync coroutine. Sync first sizes the content past
 * the last level of the chosen unlocked path, then scrolls, and may then set the level or story
 * layer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TordeRel;

public class ScrollToSelectedLevelInMap : SyncInitializationBehaviour
{
	public AnimationCurve scrollAni;
	public RectTransform contentTransform;
	private RectTransform scrollRectTransform;
	
	public float speedFactor = 1;
	public float minThresholdToScrollCanvasSpace = 30;
	/// <summary>
	/// Length of one scroll animation, taken from the time of the curve's last key; the curve
	/// therefore needs at least one key.
	/// </summary>
	float lerpTime;
	float curLerpTime;

	LevelButtonsCreator lbc;
	LoadingManager loader;
	LayerManager layerManager;
	public LayerState levelState;
	public LayerState storyState;

	TargetInfo lastTarget;
	TargetManager targetManager;
	LevelPackages levelPackages;

	/// <summary>
	/// Keyed by pathName; each entry holds the targets with the lowest and highest assignedIdAtMap
	/// on that path.
	/// </summary>
	Dictionary<string,FirstAndLastLevelOfSpline> firstAndLastTargetOfEachSpline = new Dictionary<string, FirstAndLastLevelOfSpline>();
	struct FirstAndLastLevelOfSpline
	{
		public TargetInfo first;
		public TargetInfo last;
		public FirstAndLastLevelOfSpline(TargetInfo first,TargetInfo last)
		{
			this.first = first;
			this.last = last;
		}
	}

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll
			(
				base.AwakeEx(),
				GetService (ref lbc),
				GetService (ref loader),
				GetService (ref layerManager),
				GetService (ref targetManager),
				GetService (ref levelPackages)
			);
		ScrollRect scrollRect = GetComponentInChildren <ScrollRect>(true);
		scrollRectTransform = scrollRect.GetComponent<RectTransform>();
		lerpTime = scrollAni.keys[scrollAni.keys.Length-1].time;
		targetManager.OnSelectedTargetSet += StartMapScrolling;


		// create dictionary
		yield return WaitForServiceSync(lbc);
		// Example: ids 5, 3, 8 on one path give (5,5), then first 3, then last 8, because 8 is not
		// below 3 but is above 5.
		for(int i = 0; i < levelPackages.levelPackages.Count;i++)
			for(int e = 0; e < levelPackages.levelPackages[i].targets.Count;e++)
		{
			TargetInfo t= levelPackages.levelPackages[i].targets[e];
			if(!firstAndLastTargetOfEachSpline.ContainsKey(t.pathName))
			{
				firstAndLastTargetOfEachSpline.Add(t.pathName,new FirstAndLastLevelOfSpline(t,t));
			}
			else
			if(t.assignedIdAtMap < firstAndLastTargetOfEachSpline[t.pathName].first.assignedIdAtMap)
			{
				// The struct read from the dictionary is a copy, so it must be stored back or the
				// change is lost.
				FirstAndLastLevelOfSpline firstAndLast = firstAndLastTargetOfEachSpline[t.pathName];
				firstAndLast.first = t;
				firstAndLastTargetOfEachSpline[t.pathName] = firstAndLast;
			}
			else
			if(t.assignedIdAtMap > firstAndLastTargetOfEachSpline[t.pathName].last.assignedIdAtMap)
			{
				FirstAndLastLevelOfSpline firstAndLast = firstAndLastTargetOfEachSpline[t.pathName];
				firstAndLast.last = t;
				firstAndLastTargetOfEachSpline[t.pathName] = firstAndLast;
			}
		}


		StartMapScrolling();
	}
	
	protected override void OnDestroyEx ()
	{
		base.OnDestroyEx ();
		targetManager.OnSelectedTargetSet -= StartMapScrolling;
	}
	
	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		// Cancels a running scroll when the layers change and the reward window is not open.
		if(HasChanged(layerManager) && !layerManager.IsSet("Windows","RewardWindow") && SyncState == Coroutines.CustomCoroutines.SyncState.Syncing)
			InterruptAndResetSyncronization();
	}
	
	public void StartMapScrolling()
	{
		// After the first scroll, a selection made off the map or behind another window is only
		// recorded, not scrolled to. Sync will then skip the animation unless the distance exceeds
		// the threshold.
		if(lastTarget!=null)
		if(!layerManager.IsSet("Screens","Map") || ( !layerManager.IsSet("Windows",string.Empty) && !layerManager.IsSet("Windows","RewardWindow")))
		{
			lastTarget = targetManager.SelectedTarget;
			return;
		}
		if(targetManager.SelectedTarget == null)
			return;
		
		// Restarting stops any running animation before the new one begins.
		InterruptAndResetSyncronization();
		StartSyncronization(Coroutines.CustomCoroutines.SyncMode.Pause);
	}
	
	FirstAndLastLevelOfSpline getFirstAndLastLevelOfMaxUnlockedSpline()
	{
		// Picks the last table entry whose first target is unlocked; LINQ Last throws if there is
		// none.
		return firstAndLastTargetOfEachSpline.Values.Last(x => x.first.IsTargetUnlocked());
	}
	
	protected override IEnumerable Sync (Coroutines.CustomCoroutines.SyncMode mode)
	{
		// .ensure to set scrollrect AFTER all the levels have been generated!
		yield return WaitForServiceSync(lbc);
		FirstAndLastLevelOfSpline firstAndLastMaxLevel = getFirstAndLastLevelOfMaxUnlockedSpline();
		// Content height reaches that path's last node plus 1200, so it can scroll that far.
		contentTransform.sizeDelta = new Vector2(contentTransform.sizeDelta.x,lbc.getCanvasPositionOfTargetNode(firstAndLastMaxLevel.last).y + 1200);
		
		float curScrollVal = Mathf.Abs(contentTransform.anchoredPosition.y);
		// Centers the target and clamps to [0, content − viewport]: node y 900, viewport 800,
		// content 3000 gives 500.
		float destScrollVal = Mathf.Clamp(lbc.getCanvasPositionOfTargetNode(targetManager.SelectedTarget).y - scrollRectTransform.rect.height/2,0,contentTransform.sizeDelta.y-scrollRectTransform.rect.height);
		
		if(loader.State == LoadingManager.LoadingState.Loading) // no animation at level start!!
		{
			contentTransform.anchoredPosition = new Vector2(contentTransform.anchoredPosition.x,-destScrollVal);
			lastTarget = targetManager.SelectedTarget;
		}
		else
		{
			// Same target, current 480, destination 500: a 20 difference is within the default 30,
			// so no animation.
			if(lastTarget!= targetManager.SelectedTarget || Mathf.Abs(curScrollVal-destScrollVal) > minThresholdToScrollCanvasSpace)
			{
				curLerpTime = 0;
				lastTarget = targetManager.SelectedTarget;
				while(curLerpTime <= lerpTime)
				{					
					curLerpTime += Time.deltaTime * speedFactor;
					contentTransform.anchoredPosition = new Vector2(contentTransform.anchoredPosition.x,-Mathf.Lerp(curScrollVal,destScrollVal,scrollAni.Evaluate(curLerpTime/lerpTime)));
					yield return null;
				}
			}

			if (targetManager.ShowTargetInfo)
				SetLayer ();
		}
	}

	private void SetLayer()
	{
		// Target types other than LEVEL and STORY leave the layer unchanged.
		switch (targetManager.SelectedTarget.GetTargetType ()) 
		{
			case TargetInfo.TargetType.LEVEL:
				layerManager.Set (levelState);
				break;

			case TargetInfo.TargetType.STORY:
				layerManager.Set (storyState);
				break;

		}
	}


}
