/*
 * Two event states for a distance transform: processing (0), completed (1).
 */
namespace TMPro
{
    public enum Compute_DistanceTransform_EventTypes
    {
        Processing = 0,
        Completed = 1
    }
}
