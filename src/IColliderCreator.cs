/// <summary>
/// Marks a component that makes the colliders of its object when it syncs. Implementers are
/// SyncInitializationBehaviours, so users cast to that type to wait for the colliders with WaitForServiceSync.
/// </summary>
public interface IColliderCreator
{
}
