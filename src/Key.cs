/*
 * An inventory item that also turns off its collider and plays a key sound when it is collected.
 */
using UnityEngine;
using TordeRel;

[SerializeWithLevel]
public class Key : InventoryItem
{
    protected override void CollectItem()
    {
        base.CollectItem();
        itemCollider.enabled = false;
		AudioController.Play("collect_key", this.transform);
    }
}
