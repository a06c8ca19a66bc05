/*
 * Waits until every IColliderCreator among the children, inactive ones included, has finished its
 * sync initialization, then makes each non-trigger child collider a one-way platform with a
 * PlatformEffector2D. If a direct child named "_C" exists, it first gets switch-driven visibility
 * that waits on a short delay before showing.
 */
using System.Linq;
using TordeRel;
using System.Collections;
using UnityEngine;

public class PlatformEffectorAppender : InitializationBehaviour
{
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        var collCreators = GetComponentsInChildren<IColliderCreator>(true);

        for (int i = 0; i < collCreators.Length; i++)
        {
            // The cast requires every IColliderCreator to be a SyncInitializationBehaviour,
            // otherwise it throws; waiting here ensures the generated colliders exist before they
            // are collected.
            yield return WaitForServiceSync((SyncInitializationBehaviour)collCreators[i]);
        }

        var pegParentTransform = transform.Find("_C");

        if (pegParentTransform != null)
        {
            using (Initializer.Lock())
            {
                var isSwitchOn = pegParentTransform.gameObject.AddComponent<IsSwitchOnVisibility>();
                isSwitchOn.switchName = SwitchSystem.SwitchName.IOFF1;
                // "_C" stays visible while the IOFF1 switch is off.
                isSwitchOn.visibleWhenSwitchOff = true;

                var postSwitchVisibilityChangeDelayer = pegParentTransform.gameObject.AddComponent<VisibilityDelayer>();
                postSwitchVisibilityChangeDelayer.delay = 0.1f; // make sure the visibility notification has reached the geometry

                // Before emerging, the visibility waits for the delayer, which is reset and
                // started first.
                isSwitchOn.servicesToWaitForBeforeEmerging.Add(new SyncIniResetSruct() { behaviour = postSwitchVisibilityChangeDelayer, resetAndStart = true });
            }
        }

        // Collected only after the waits, so colliders created by the creators are included.
        var allColliders = GetComponentsInChildren<Collider2D>(true).ToList();

        allColliders.ForEach(x => { makeEffected(x); });
    }

    private void makeEffected(Collider2D collider) {
        // Triggers are skipped and keep their trigger behaviour.
        if (collider.isTrigger) return;
        collider.usedByEffector = true;
        var effector = collider.gameObject.AddComponent<PlatformEffector2D>();
        // Contacts count only within a 130° arc around the object's up direction; a side arc of 0
        // gives the sides no surface behaviour.
        effector.sideArc = 0.0f;
        effector.surfaceArc = 130.0f;
        // Leaves layer filtering to the physics collision settings.
        effector.useColliderMask = false;
    }
}
