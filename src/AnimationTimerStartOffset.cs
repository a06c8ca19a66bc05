/*
 * Holds a per-level serialized float offset, zero by default, with no logic of its own.
 */
using TordeRel;

[SerializeWithLevel]
public class AnimationTimerStartOffset : InitializationBehaviour
{
    [SerializeFieldWithLevel(0)]
    public float offset = 0;
}
