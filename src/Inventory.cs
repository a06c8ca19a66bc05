/*
 * Keeps collected items hanging from a shared anchor object, using one HingeJoint2D per item, and
 * spaces them in a row. Collecting an item adds a joint on the anchor that connects to the item's
 * Rigidbody2D. Using an item by name destroys its joint and moves the remaining items along. A
 * level reset, a checkpoint reset or the character's death destroys every joint and empties the
 * dictionary. Each of these changes calls SetChanged, and the anchor is moved to this object's
 * position on every physics step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class Inventory : LevelStateListeningInitializationBehaviour
{
    public GameObject inventoryAnchor;

    public Dictionary<IInventoryItem, HingeJoint2D> items = new Dictionary<IInventoryItem, HingeJoint2D>();
    public Vector3 AnchorOffset = Vector2.zero;

    protected override IEnumerable AwakeEx()
	{
        yield return(base.AwakeEx());
        // The anchor is looked up by its scene name once, after base initialization has finished.
        inventoryAnchor = GameObject.Find("InventoryItemAnchor");
    }

    public override void OnLevelReset()
    {
        for (int i = 0; i < items.Count; i++)
		{
            Destroy(items.ElementAt(i).Value);
        }
        items.Clear();
        SetChanged();
    }

    public override void OnCharacterDies()
    {
        for (int i = 0; i < items.Count; i++)
        {
            Destroy(items.ElementAt(i).Value);
        }
        items.Clear();
        SetChanged();
    }

    public override void OnLevelResetFromCheckpoint()
    {
        for (int i = 0; i < items.Count; i++)
        {
            Destroy(items.ElementAt(i).Value);
        }
        items.Clear();
        SetChanged();
    }

    public void itemCollected(IInventoryItem item)
    {
        // The joint is created before the duplicate check, so for a duplicate item it is removed
        // at once with DestroyImmediate instead of staying on the anchor.
        HingeJoint2D joint = inventoryAnchor.AddComponent<HingeJoint2D>();
        joint.autoConfigureConnectedAnchor = false;
        joint.anchor = AnchorOffset;
        if (!items.Keys.Contains(item))
        {
            items.Add(item, joint);
            joint.connectedBody = item.getGameObject().GetComponent<Rigidbody2D>();
        }
        else {
            Debug.LogError("item already in dictionary!");
            DestroyImmediate(joint);
        }
        reAdjustJoints();
        SetChanged();
    }

    private void reAdjustJoints()
    { 
        for (int i = 0; i < items.Count; i++)
        {
            // Slot i sits 0.3 further out than slot i-1, so slot 0 is at x 0.6 and slot 2 at x
            // 1.2. Slots follow the dictionary's enumeration order, which is why this runs again
            // after every add and removal.
            items.ElementAt(i).Value.connectedAnchor = new Vector2(0.6f + 0.3f * i, 0.02f);
        }
    }

    public void itemUsed(string itemName)
    { 
		// First throws InvalidOperationException when no item has this name, so callers can check
		// hasItem first.
		IInventoryItem targetItem = items.First(x=>x.Key.getItemName().Equals(itemName)).Key;
        // The joint is disabled and destroyed here, since the resets only destroy the joints still
        // listed.
        items[targetItem].enabled = false;
        Destroy(items[targetItem]);
        items.Remove(targetItem);
        targetItem.gotUsed();
        reAdjustJoints();
        SetChanged();
    }

    public bool hasItem(string itemName)
    {
        // Matching is by item name only, so two different items that share a name both satisfy the
        // same check.
        return items.Keys.ToList().Exists(x =>  x.getItemName().Equals(itemName));
    }

    void FixedUpdate()
    {
        // The anchor is moved during FixedUpdate so the joints follow this object in step with
        // physics.
        if (inventoryAnchor != null)
            inventoryAnchor.transform.position = transform.position;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Draws the anchor offset rotated by this object's rotation, so the hinge point can be
        // seen in the editor.
        Gizmos.DrawSphere(transform.position + transform.rotation * AnchorOffset, 0.05f);
    }
}
