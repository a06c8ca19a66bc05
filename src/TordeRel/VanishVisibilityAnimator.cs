namespace TordeRel
{
    /// <summary>
    /// Shrinks its object from its rest scale to nothing, then returns it to the rest scale as it finishes. A
    /// Visibility on the same object plays it before it hides its content, and hides it as the animation finishes,
    /// in the same frame, so the return to the rest scale is never seen.
    /// </summary>
    public class VanishVisibilityAnimator : VisibilityAnimator
    {
        protected override float ScaleAt(float progress)
        {
            return 1f - progress;
        }
    }
}
