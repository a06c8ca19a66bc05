/*
 * Holds back its Sync step, yielding null on each pass, until the LoadingManager obtained in
 * AwakeEx reports the Loaded state.
 */
using System.Collections;
using TordeRel;
using TordeRel.Coroutines;

public class WaitForLoadingManager : SyncInitializationBehaviour
{
    private LoadingManager loader;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref loader));
    }

    protected override IEnumerable Sync(CustomCoroutines.SyncMode mode)
    {
        while (loader.State != LoadingManager.LoadingState.Loaded)
            yield return null;
    }
}
