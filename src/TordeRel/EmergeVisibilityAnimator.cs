namespace TordeRel
{
    /// <summary>
    /// Grows its object from nothing to its rest scale. A Visibility on the same object plays it after it has
    /// shown its content.
    /// </summary>
    public class EmergeVisibilityAnimator : VisibilityAnimator
    {
        protected override float ScaleAt(float progress)
        {
            return progress;
        }
    }
}
