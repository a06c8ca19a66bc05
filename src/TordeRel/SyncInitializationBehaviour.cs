using System.Collections;
using TordeRel.Coroutines.CustomCoroutines;

namespace TordeRel
{
    /// <summary>
    /// A behaviour that syncs after it has initialised: StartSyncronization runs Sync as a routine, SyncState goes
    /// Syncing, then Done (a pass asked for before the behaviour has initialised, or while it is inactive, starts as soon as it is initialised and enabled); disabling or destroying it while it syncs aborts the sync; InterruptAndResetSyncronization
    /// stops a running pass and returns to NotSynced.
    /// </summary>
    public abstract class SyncInitializationBehaviour : InitializationBehaviour
    {
        private CoroutineEx syncRoutine;
        private SyncMode pendingMode;

        public SyncState SyncState { get; private set; }

        protected abstract IEnumerable Sync(SyncMode mode);

        /// <summary>Starts a pass unless one is running, or, with OnlyOnce, one has already finished.</summary>
        public void StartSyncronization(SyncMode mode = SyncMode.Parallel)
        {
            if (SyncState == SyncState.Syncing || (mode == SyncMode.OnlyOnce && SyncState == SyncState.Done))
                return;
            SyncState = SyncState.Syncing;
            pendingMode = mode;
            if (IsInitialized && enabled && gameObject.activeInHierarchy)
                StartCoroutine(RunSync(mode), ref syncRoutine);
        }

        internal override void Enabled()
        {
            if (SyncState == SyncState.Syncing && syncRoutine == null)
                StartCoroutine(RunSync(pendingMode), ref syncRoutine);
        }

        public void InterruptAndResetSyncronization()
        {
            if (syncRoutine != null)
                syncRoutine.Stop();
            syncRoutine = null;
            SyncState = SyncState.NotSynced;
        }

        private IEnumerable RunSync(SyncMode mode)
        {
            yield return Sync(mode);
            SyncState = SyncState.Done;
            SetChanged();
        }

        internal override void Disabled()
        {
            if (SyncState != SyncState.Syncing)
                return;
            if (syncRoutine != null)
                syncRoutine.Stop();
            syncRoutine = null;
            SyncState = SyncState.Aborted;
        }
    }
}
