/*
 * Sets this sprite's local scale from the parent's world scale so the border body matches the
 * grid. For gridSize 0.75 and parent scale (3, 1), the aspect ratio is 3, x becomes 1.5 - 0.5 =
 * 1.0, and y becomes 0.75.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

[ExecuteInEditMode]
public class BorderBodySpriteTransform : InitializationBehaviour
{
    [SerializeField]
    private float gridSize = 0.75f;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        
        UpdateScale();
    }

    private void UpdateScale()
    {
        var aspectRatio = transform.parent.lossyScale.x/ transform.parent.lossyScale.y;

        transform.localScale = new Vector3(gridSize * 2 - gridSize * 2/aspectRatio, gridSize/transform.parent.lossyScale.y,1);
    }    
}
