using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Base of the project's components. Awake runs AwakeEx as a routine (held back while the Initializer is
    /// locked); when it ends the component is initialised: OnEnableEx runs if it is enabled, then OnServiceChanged
    /// once, with every service counting as changed. GetService finds a service and records this component as its
    /// dependant, so that the service's SetChanged runs OnServiceChanged here.
    /// </summary>
    public abstract class InitializationBehaviour : MonoBehaviour, IDependencyObject
    {
        /// <summary>Steps its routines side by side; the routine runner expands it.</summary>
        private sealed class ParallelRoutines : IEnumerable
        {
            public readonly IEnumerable[] routines;

            public ParallelRoutines(IEnumerable[] routines) { this.routines = routines; }

            /// <summary>Enumerated outside the runner, the routines run one after the other.</summary>
            public IEnumerator GetEnumerator()
            {
                foreach (var routine in routines)
                    if (routine != null) yield return routine;
            }
        }

        public event Action<IDependencyObject> Changed;

        private readonly List<InitializationBehaviour> dependants = new List<InitializationBehaviour>();
        private readonly List<InitializationBehaviour> services = new List<InitializationBehaviour>();
        private HashSet<object> changedServices = new HashSet<object>();
        private HashSet<object> reportedServices = new HashSet<object>();
        private bool allServicesChanged = true;
        private bool inServiceChanged;
        private bool initializationStarted;
        /// <summary>OnEnableEx has run and OnDisableEx not since; an AwakeEx that ends within Awake must not enable twice.</summary>
        private bool enabledEx;

        internal bool IsInitialized { get; private set; }

        protected virtual void Awake()
        {
            if (!Initializer.Defer(this))
                StartInitialization();
        }

        internal void StartInitialization()
        {
            if (initializationStarted)
                return;
            initializationStarted = true;
            StartCoroutine(Initialize());
        }

        private IEnumerable Initialize()
        {
            yield return AwakeEx();
            IsInitialized = true;
            if (enabled && gameObject.activeInHierarchy)
                EnableEx();
            RunServiceChanged();
        }

        private void OnEnable()
        {
            if (IsInitialized)
                EnableEx();
        }

        private void EnableEx()
        {
            if (enabledEx)
                return;
            enabledEx = true;
            Enabled();
            OnEnableEx();
        }

        private void OnDisable()
        {
            if (enabledEx)
            {
                enabledEx = false;
                OnDisableEx();
            }
            Disabled();
        }

        private void OnDestroy()
        {
            foreach (var service in services)
                service.dependants.Remove(this);
            if (initializationStarted)
                OnDestroyEx();
        }

        /// <summary>Runs on every enable once AwakeEx has ended, before OnEnableEx (and the first OnServiceChanged), for the bases in this namespace.</summary>
        internal virtual void Enabled() { }

        /// <summary>Runs on every OnDisable, for the bases in this namespace.</summary>
        internal virtual void Disabled() { }

        protected virtual IEnumerable AwakeEx() { yield break; }
        protected virtual void OnEnableEx() { }
        protected virtual void OnDisableEx() { }
        protected virtual void OnDestroyEx() { }
        protected virtual void OnServiceChanged() { }
        protected virtual void OnBeforeBindingChanged() { }

        #region services

        /// <summary>
        /// Finds the service now: on this object, then its parents, nearest first, then in the scene (with
        /// searchHierarchy false, only in the scene). Records this component as its dependant and returns a routine
        /// that waits until the service has finished its AwakeEx. checkForDebugProfile changes nothing here.
        /// </summary>
        public IEnumerable GetService<T>(ref T service, bool? searchHierarchy = null, bool checkForDebugProfile = false, bool waitForInitialization = true) where T : class
        {
            service = FindService<T>(searchHierarchy);
            if (service == null)
            {
                Debug.LogError(name + " (" + GetType().Name + ") found no service " + typeof(T).Name);
                return Enumerable.Empty<object>();
            }
            return DependOn(service, waitForInitialization);
        }

        public IEnumerable GetService<T>(out T service) where T : class
        {
            service = null;
            return GetService(ref service);
        }

        /// <summary>The service as it is found now, or null; no dependency is recorded.</summary>
        public T GetService<T>(bool? searchHierarchy = null) where T : class
        {
            return FindService<T>(searchHierarchy);
        }

        /// <summary>Like GetService, but a missing service leaves null without an error.</summary>
        public IEnumerable TryGetService<T>(ref T service, bool? searchHierarchy = null, bool checkForDebugProfile = false) where T : class
        {
            service = FindService<T>(searchHierarchy);
            return service == null ? Enumerable.Empty<object>() : DependOn(service, true);
        }

        public IEnumerable TryGetService<T>(out T service) where T : class
        {
            service = null;
            return TryGetService(ref service);
        }

        /// <summary>Waits until a T exists.</summary>
        public IEnumerable WaitForServiceAlive<T>() where T : class
        {
            while (FindService<T>(null) == null)
                yield return null;
        }

        /// <summary>Waits until a T exists and has finished its AwakeEx.</summary>
        public IEnumerable WaitForService<T>() where T : class
        {
            yield return WaitForServiceAlive<T>();
            yield return WaitForInitialization(FindService<T>(null) as InitializationBehaviour);
        }

        /// <summary>Waits until the service's sync is done or aborted, or the service is destroyed.</summary>
        public IEnumerable WaitForServiceSync(SyncInitializationBehaviour service)
        {
            while (service != null && service.SyncState != SyncState.Done && service.SyncState != SyncState.Aborted)
                yield return null;
        }

        /// <summary>Waits for the sync of the T that exists now; ends at once when there is none.</summary>
        public IEnumerable WaitForServiceSync<T>() where T : SyncInitializationBehaviour
        {
            return WaitForServiceSync(FindService<T>(null));
        }

        private T FindService<T>(bool? searchHierarchy) where T : class
        {
            if (searchHierarchy != false)
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var found = t.GetComponents<T>().FirstOrDefault(c => !ReferenceEquals(c, this));
                    if (found != null)
                        return found;
                }
            }
            return FindObjectsOfType<Component>().OfType<T>().FirstOrDefault(c => !ReferenceEquals(c, this));
        }

        private IEnumerable DependOn(object service, bool waitForInitialization)
        {
            var behaviour = service as InitializationBehaviour;
            if (behaviour != null && !behaviour.dependants.Contains(this))
            {
                behaviour.dependants.Add(this);
                services.Add(behaviour);
            }
            return waitForInitialization ? WaitForInitialization(behaviour) : Enumerable.Empty<object>();
        }

        private static IEnumerable WaitForInitialization(InitializationBehaviour behaviour)
        {
            while (behaviour != null && !behaviour.IsInitialized)
                yield return null;
        }

        #endregion

        #region change notification

        /// <summary>Raises Changed and runs OnServiceChanged on each dependant.</summary>
        public void SetChanged()
        {
            if (Changed != null)
                Changed(this);
            foreach (var dependant in dependants.ToList())
                if (dependant != null)
                    dependant.ServiceChanged(this);
        }

        /// <summary>Runs OnBeforeBindingChanged on each initialised dependant; bindings call it before replacing their Data.</summary>
        internal void NotifyBeforeBindingChanged()
        {
            foreach (var dependant in dependants.ToList())
            {
                if (dependant == null || !dependant.IsInitialized)
                    continue;
                try
                {
                    dependant.OnBeforeBindingChanged();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        /// <summary>True if one of the services changed since the last OnServiceChanged, or before the first has run.</summary>
        protected bool HasChanged(params object[] services)
        {
            return allServicesChanged || services.Any(s => s != null && (reportedServices.Contains(s) || changedServices.Contains(s)));
        }

        private void ServiceChanged(object service)
        {
            changedServices.Add(service);
            if (IsInitialized && !inServiceChanged)
                RunServiceChanged();
        }

        /// <summary>Changes that arrive while OnServiceChanged runs make it run again afterwards.</summary>
        private void RunServiceChanged()
        {
            do
            {
                reportedServices = changedServices;
                changedServices = new HashSet<object>();
                inServiceChanged = true;
                try
                {
                    OnServiceChanged();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                finally
                {
                    inServiceChanged = false;
                    allServicesChanged = false;
                }
            } while (changedServices.Count > 0 && this != null);
            reportedServices.Clear();
        }

        #endregion

        #region routines

        /// <summary>Steps each routine side by side and ends when all have ended.</summary>
        public static IEnumerable WaitAll(params IEnumerable[] routines)
        {
            return new ParallelRoutines(routines);
        }

        /// <summary>
        /// Runs a routine: a yielded IEnumerable runs inline to its end, a WaitAll steps its routines side by side,
        /// a CoroutineEx is waited for, anything else (null, WaitForSeconds, ...) goes to Unity.
        /// </summary>
        public CoroutineEx StartCoroutine(IEnumerable routine)
        {
            var handle = new CoroutineEx();
            Launch(routine, handle);
            return handle;
        }

        /// <summary>Like StartCoroutine(routine), with the handle assigned before the routine's first step.</summary>
        public void StartCoroutine(IEnumerable routine, ref CoroutineEx handle)
        {
            handle = new CoroutineEx();
            Launch(routine, handle);
        }

        private void Launch(IEnumerable routine, CoroutineEx handle)
        {
            if (StartCoroutine(Run(routine, handle)) == null)
                handle.done = true;
        }

        private IEnumerator Run(IEnumerable routine, CoroutineEx handle)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(new object[] { routine }.GetEnumerator());
            while (stack.Count > 0 && !handle.stopped)
            {
                var top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is ParallelRoutines parallel)
                {
                    var children = parallel.routines.Where(r => r != null).Select(r => StartCoroutine(r)).ToList();
                    handle.children.AddRange(children);
                    while (children.Any(c => c.IsRunning) && !handle.stopped)
                        yield return null;
                }
                else if (current is IEnumerable nested)
                    stack.Push(nested.GetEnumerator());
                else if (current is CoroutineEx awaited)
                {
                    while (awaited.IsRunning && !handle.stopped)
                        yield return null;
                }
                else
                    yield return current;
            }
            handle.done = true;
        }

        #endregion
    }

    public static class InitializationBehaviourExtensions
    {
        /// <summary>WaitAll, for callers that write this.WaitAll.</summary>
        public static IEnumerable WaitAll(this InitializationBehaviour behaviour, params IEnumerable[] routines)
        {
            return InitializationBehaviour.WaitAll(routines);
        }
    }
}
