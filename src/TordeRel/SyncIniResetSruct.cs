using System;

namespace TordeRel
{
    /// <summary>
    /// An entry of Visibility.servicesToWaitForBeforeEmerging: a sync the Visibility waits for before it shows its
    /// content; with resetAndStart it restarts the sync first, so the wait always lasts a full pass.
    /// </summary>
    [Serializable]
    public struct SyncIniResetSruct
    {
        public SyncInitializationBehaviour behaviour;
        public bool resetAndStart;
    }
}
