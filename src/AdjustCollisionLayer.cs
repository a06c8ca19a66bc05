/*
 * Sets this object and its descendants to a named layer once base initialization has finished,
 * with the layer name serialized with the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

[ExecuteInEditMode]
[SerializeWithLevel]
public class AdjustCollisionLayer : LevelStateListeningInitializationBehaviour
{
    [SerializeFieldWithLevel(0)]
    public string layerName = "Default";

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        SetLayerRecursively(this.gameObject, LayerMask.NameToLayer(layerName));
    }

    private void SetLayerRecursively(GameObject obj, int newLayer)
    {
        // A descendant with its own AdjustCollisionLayer is skipped along with its subtree, so
        // that component's own AwakeEx applies its layer name to that branch.
        if (obj != this.gameObject && obj.GetComponent<AdjustCollisionLayer>() != null)
        {
            return;
        }

        obj.layer = newLayer;

        for (int child = 0; child < obj.transform.childCount; child++)
        {
            SetLayerRecursively(obj.transform.GetChild(child).gameObject, newLayer);
        }
    }
}
