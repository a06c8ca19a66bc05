/*
 * Runs a subclass's Sync step behind the loading screen: after base initialization and the
 * LoadingManager service are ready, the behaviour fetches the manager, listens for load completion
 * and hands itself over.
 */
using TordeRel;
using TordeRel.Coroutines;
using System.Collections;
using UnityEngine;

public abstract class AGundalfLoadingManagerSyncIniBehaviour : SyncInitializationBehaviour
{
    protected LoadingManager loadingManager;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            WaitForServiceAlive<LoadingManager>()
            );
        yield return GetService(ref loadingManager);
        loadingManager.OnLoadComplete += OnLoadingManagerComplete;
        loadingManager.StartSyncBehaviourWithLoadingScreen(this);
        
    }
    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        // Detaches the handler so the manager stops calling into a destroyed object.
        loadingManager.OnLoadComplete -= OnLoadingManagerComplete;
    }

    protected void OnLoadingManagerComplete()
    {
    }

    abstract protected override IEnumerable Sync(CustomCoroutines.SyncMode mode);
}
