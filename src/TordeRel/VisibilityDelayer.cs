using System.Collections;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// A sync that only takes time: each pass lasts delay seconds. Listed with resetAndStart in a Visibility's
    /// servicesToWaitForBeforeEmerging, it holds every showing back by that delay.
    /// </summary>
    public class VisibilityDelayer : SyncInitializationBehaviour
    {
        public float delay;

        protected override IEnumerable Sync(SyncMode mode)
        {
            yield return new WaitForSeconds(delay);
        }
    }
}
