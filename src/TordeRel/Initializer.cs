using System;
using System.Collections.Generic;

namespace TordeRel
{
    /// <summary>
    /// While a lock is held, behaviours that wake wait with their AwakeEx, so that their creator can set them up
    /// first; disposing the last lock starts them.
    /// </summary>
    public static class Initializer
    {
        private sealed class Unlocker : IDisposable
        {
            private bool disposed;

            public void Dispose()
            {
                if (disposed)
                    return;
                disposed = true;
                if (--locks > 0)
                    return;
                var waiting = new List<InitializationBehaviour>(deferred);
                deferred.Clear();
                foreach (var behaviour in waiting)
                    if (behaviour != null)
                        behaviour.StartInitialization();
            }
        }

        private static int locks;
        private static readonly List<InitializationBehaviour> deferred = new List<InitializationBehaviour>();

        public static IDisposable Lock()
        {
            locks++;
            return new Unlocker();
        }

        /// <summary>Starts the behaviour's initialization if it has not started; while locked, only with evenIfLocked.</summary>
        public static void StartInitialization(InitializationBehaviour behaviour, bool evenIfLocked)
        {
            if (locks > 0 && !evenIfLocked)
                return;
            deferred.Remove(behaviour);
            behaviour.StartInitialization();
        }

        /// <summary>Holds the behaviour back while a lock is held; false when it may start now.</summary>
        internal static bool Defer(InitializationBehaviour behaviour)
        {
            if (locks == 0)
                return false;
            deferred.Add(behaviour);
            return true;
        }
    }

    /// <summary>Marks a field that the class fills by GetService.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectedAttribute : Attribute { }

    /// <summary>Marks a field as serialized.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeExAttribute : Attribute { }
}
