/// <summary>
/// This interface should be implemented by classes which control external animation timer.
/// </summary>
public interface IExternalAnimationTimerController
{
    /// <summary>
    /// Registers the animation timer at the ExternalAnimationTimerController.
    /// </summary>
    /// <param name="timer">The animation timer which wants to be controlled</param>
    void RegisterAnimationTimer(AnimationTimer timer);
}
