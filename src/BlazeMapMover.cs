/*
 * Moves a map marker along the story path on a canvas: when the selected target changes, it picks
 * the next unread story or barrier node and animates the marker there. OnServiceChanged updates
 * lastTarget and curTarget and restarts synchronization, and Sync reads both to choose start and
 * end points. Sync waits for loading to finish and for the Map screen layer, pauses 1.5 real
 * seconds, then glides the marker each frame.
 */
using System.Collections;
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using TordeRel.Math;
using UnityEngine;


public class BlazeMapMover : SyncInitializationBehaviour
{
    private RectTransform rt;

    public RectTransform blazeEndPosition;
    public RectTransform blazeStartPosFirstTime;

    private TargetManager targetManager;
    private LevelPackages levelPackages;
    private LevelButtonsCreator lbc;
    private LayerManager layerManager;
    private LoadingManager loadingManager;

    private TargetInfo lastTarget;
    private TargetInfo curTarget;

    /// <summary>
    /// Once set, later target changes are ignored by OnServiceChanged, so the marker stays at the
    /// end position.
    /// </summary>
    private bool endReached;

    /// <summary>
    /// SmoothDamp velocity state, carried across frames and never reset here.
    /// </summary>
    private Vector2 curVel;
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref targetManager),
            GetService(ref levelPackages),
            GetService(ref lbc),
            GetService(ref layerManager),
            GetService(ref loadingManager)
        );

        //animate when story barrel finished
        //blaze move to the next story barrel node

        rt = GetComponent<RectTransform>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(targetManager))
        {
            if (targetManager.SelectedTarget != null)
            {
                if (targetManager.SelectedTarget.preTargets == null
                    || targetManager.SelectedTarget.preTargets.Length == 0
                    || endReached) //last story already finished
                    return;

                TargetInfo next = levelPackages.GetFirstUnreadStoryOrBarrierAfterTarget(targetManager.SelectedTarget);

                // A new animation starts only when no next node exists, or the next node lies
                // further along the map than the current one.
                if (next == null || (next != curTarget
                                     && (curTarget == null || next.assignedIdAtMap > curTarget.assignedIdAtMap)))
                {
                    lastTarget = curTarget;
                    curTarget = next;

                    StartAni();
                }
            }
        }
    }

    private void StartAni()
    {
        InterruptAndResetSyncronization();
        StartSyncronization(CustomCoroutines.SyncMode.OnlyOnce);
    }

    protected override IEnumerable Sync(CustomCoroutines.SyncMode mode)
    {
        while (loadingManager.State != LoadingManager.LoadingState.Loaded)
            yield return null;
        
        // Without a previous node the marker starts from the selected node, or from the first-time
        // anchor when that node's assignedIdAtMap is 2.
        Vector2 startPos = lastTarget == null ? targetManager.SelectedTarget.assignedIdAtMap == 2 ? blazeStartPosFirstTime.anchoredPosition : lbc.getCanvasPositionOfTargetNode(targetManager.SelectedTarget).XY() : lbc.getCanvasPositionOfTargetNode(lastTarget).XY();
        // With no previous node the start is raised by 200, so a node at y 300 gives a start at y
        // 500.
        startPos = new Vector2(startPos.x, startPos.y + (lastTarget == null ? 200 : 0));

        if (curTarget == null)
        {
            endReached = true;
        }

        Vector2 newPos = endReached ? blazeEndPosition.anchoredPosition : lbc.getCanvasPositionOfTargetNode(curTarget).XY();
        
        //set position
        rt.anchoredPosition = startPos;
        
        while (!layerManager.IsSet("Screens", "Map"))
            yield return null;
        
        yield return new WaitForSecondsRealtime(1.5f);
        

        //lerp
        while (true)
        {
            // Smooth time 1.5 with a 9999 speed cap, driven by scaled frame time.
            rt.anchoredPosition = Vector2.SmoothDamp(rt.anchoredPosition, newPos, ref curVel, 1.5f, 9999f, Time.deltaTime);
            yield return null;
        }
    }
}
