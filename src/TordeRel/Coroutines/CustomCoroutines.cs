// Callers write CustomCoroutines.X and Coroutines.CustomCoroutines.X from files that import only TordeRel or
// TordeRel.Coroutines; these aliases let those names resolve.
global using CustomCoroutines = TordeRel.Coroutines.CustomCoroutines;
global using Coroutines = TordeRel.Coroutines;

using System.Collections.Generic;

namespace TordeRel.Coroutines.CustomCoroutines
{
    /// <summary>
    /// A routine started by InitializationBehaviour.StartCoroutine(IEnumerable). Yielding it waits until it ends;
    /// Stop ends it and the routines it runs in parallel.
    /// </summary>
    public class CoroutineEx
    {
        internal readonly List<CoroutineEx> children = new List<CoroutineEx>();
        internal bool stopped;
        internal bool done;

        internal bool IsRunning { get { return !done && !stopped; } }

        public void Stop()
        {
            stopped = true;
            foreach (var child in children) child.Stop();
        }
    }

    public enum SyncMode { Parallel, TIMED, Pause, OnlyOnce }

    public enum SyncState { NotSynced, Syncing, Done, Aborted }
}
