/*
 * Models a pickup with three states, where the state property's setter applies all side effects of
 * the new state. When the character's collider touches the pickup while the level is playing, the
 * pickup becomes collected. It then registers with Inventory, which hinges it to the anchor, and
 * it detaches itself from any timed animations on its parents. Inventory.itemUsed later calls
 * gotUsed to mark it used. The state is saved on each checkpoint event and restored on a
 * checkpoint reset, while a full level reset returns the pickup to uncollected at its starting
 * pose.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine;

[SerializeWithLevel]
public class InventoryItem : ASerializeWithLevelBase, IInventoryItem
{
    public enum InventoryItemState
    {
        UNCOLLECTED,
        COLLECTED,
        USED
    }

    [SerializeFieldWithLevel(0)]
    public string itemName;
    public GameObject[] deactivateWhenUsed;

    private InventoryItemState _state = InventoryItemState.UNCOLLECTED;
    /// <summary>
    /// Holds the state as it was at the last triggered checkpoint.
    /// </summary>
    private InventoryItemState _stateCP = InventoryItemState.UNCOLLECTED;

    protected InventoryItemState state
    {

        get
        {
            return _state;
        }
        set
        {
            // The field is set before the side effects run, so any code called from the switch
            // already sees the new state.
            _state = value;
            switch (value)
            {
                case InventoryItemState.UNCOLLECTED:
                    // Uncollected makes the body kinematic with zero velocity, puts it back at its
                    // start pose and turns the collider and linked objects back on.
                    rb2d.SetKinematicResetVelocities(true);
                    transform.position = startPos;
                    transform.rotation = startRot;
                    itemCollider.enabled = true;
                    DeactivateActivateGameObjects(true);
                    break;
                case InventoryItemState.COLLECTED:
                    // The body becomes non-kinematic so that the hinge joint added by
                    // itemCollected can swing it.
                    rb2d.SetKinematicResetVelocities(false);
                    // Every assignment of COLLECTED registers the item with the inventory, and
                    // this includes a restore from a checkpoint.
                    inventory.itemCollected(this);
                    DeactivateActivateGameObjects(true);
                    transform.position = startPos;
                    transform.rotation = startRot;
                    itemCollider.enabled = true;
                    // Unregistering keeps animators on parent objects, such as PathMover, from
                    // moving this body after it has been collected.
                    GetComponentsInParent<ITimedAnimation>().ToList().ForEach(x => x.UnregisterFromAnimation(rb2d));
                    break;
                case InventoryItemState.USED:
                    // Used hides the linked objects and freezes the body where it is.
                    DeactivateActivateGameObjects(false);
                    rb2d.SetKinematicResetVelocities(true);
                    break;
            }
        }
    }


    protected CharacterPhysics charPhysics;
    protected Inventory inventory;
    protected Collider2D itemCollider;
    Rigidbody2D rb2d;

    private Vector3 startPos;
    private Quaternion startRot;

    protected override IEnumerable AwakeEx()
    {
        // Components and the start pose are read only after base initialization and both services
        // are ready, and resets depend on that start pose.
        yield return(WaitAll(base.AwakeEx(), GetService(ref charPhysics), GetService(ref inventory)));

        rb2d = GetComponent<Rigidbody2D>();
        startPos = transform.position;
        startRot = transform.rotation;
        itemCollider = GetComponent<Collider2D>();

        LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
    }


    void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId)
    {
        _stateCP = _state;
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        state = InventoryItemState.UNCOLLECTED;
    }

    public override void OnLevelResetFromCheckpoint()
    {
        // The saved state is assigned through the setter, so that state's side effects run again.
        state = _stateCP;
    }

    protected virtual void CollectItem()
    {
        state = InventoryItemState.COLLECTED;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Collection needs three things: the level must be playing, the collider must be the
        // character's own, and the item must not be collected or used yet.
        if (levelStateManager.State == LevelStateManager.LevelState.Playing && coll == charPhysics.characterCollider && state == InventoryItemState.UNCOLLECTED)
        {
            CollectItem();
        }
    }

    void DeactivateActivateGameObjects(bool active)
    {
        // The same objects are turned back on by the uncollected and collected states.
        for (int i = 0; i < deactivateWhenUsed.Length; i++)
        {
            deactivateWhenUsed[i].SetActive(active);
        }
    }

    public string getItemName()
    {
        return itemName;
    }

    public GameObject getGameObject()
    {
        return gameObject;
    }


    public virtual void gotUsed()
    {
        state = InventoryItemState.USED;
    }

}
