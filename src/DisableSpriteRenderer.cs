/*
 * Hides this object's SpriteRenderer once after initialization when the level-serialized disable
 * flag is set.
 */
using System.Collections;
using TordeRel;

[SerializeWithLevel]
public class DisableSpriteRenderer : InitializationBehaviour
{
    [SerializeFieldWithLevel(0)]
    public bool disable;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        if(disable)
            GetComponent<UnityEngine.SpriteRenderer>().enabled = false;
    }
}
