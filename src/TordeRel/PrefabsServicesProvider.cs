using System.Collections;
using System.Linq;
using TordeRel.Coroutines.CustomCoroutines;

namespace TordeRel
{
    /// <summary>
    /// The root of the services of scene 0: it keeps them alive across scene loads, and is synced once every one of
    /// them has initialised.
    /// </summary>
    public class PrefabsServicesProvider : SyncInitializationBehaviour
    {
        protected override IEnumerable AwakeEx()
        {
            DontDestroyOnLoad(gameObject);
            yield return base.AwakeEx();
            StartSyncronization();
        }

        protected override IEnumerable Sync(SyncMode mode)
        {
            while (GetComponentsInChildren<InitializationBehaviour>(true).Any(s => !s.IsInitialized))
                yield return null;
        }
    }
}
