using System.Collections;
using System.Collections.Generic;

namespace TordeRel
{
    /// <summary>
    /// A binding whose Data derives from another binding's: it finds an IBinding&lt;TSource&gt; by GetService (own
    /// object, parents, then the scene) and binds GetData(source.Data) once initialised, or default while the source
    /// has no data. Data is replaced when the source changes, and when another service of the subclass changes what
    /// GetData returns; the order is that of RootBinding.SetImmediate. When Data is an IDependencyObject other than
    /// the source's Data, its changes reach the dependants too.
    /// </summary>
    public abstract class BindingToBinding<TSource, TTarget> : InitializationBehaviour, IBinding<TTarget>
    {
        private IBinding<TSource> source;
        private TTarget data;
        private IDependencyObject observed;
        private bool isChanging;

        /// <summary>Raised when Data is replaced or announces a change of its own, before the dependants hear of it.</summary>
        public event OnBindingDataChanged<TTarget> DataChanged;

        public TTarget Data
        {
            get { return data; }
        }

        public bool IsBound
        {
            get { return data != null; }
        }

        bool IBinding.IsChanging
        {
            get { return isChanging; }
        }

        /// <summary>Maps the source's Data, which is never null here, to this binding's Data.</summary>
        protected abstract TTarget GetData(TSource source);

        protected override IEnumerable AwakeEx()
        {
            return WaitAll(base.AwakeEx(), GetService(ref source));
        }

        protected override void OnServiceChanged()
        {
            base.OnServiceChanged();
            var sourceData = source.Data;
            var next = sourceData != null ? GetData(sourceData) : default(TTarget);
            if (HasChanged(source) || !EqualityComparer<TTarget>.Default.Equals(next, data))
                Replace(next, sourceData);
        }

        protected override void OnDestroyEx()
        {
            base.OnDestroyEx();
            BindingData.Observe(ref observed, null, OnDataChanged);
        }

        private void Replace(TTarget next, TSource sourceData)
        {
            var wasChanging = isChanging;
            isChanging = true;
            try
            {
                OnBeforeBindingChanged();
                NotifyBeforeBindingChanged();
                data = next;
                // The source announces the changes of its own Data already.
                BindingData.Observe(ref observed, ReferenceEquals(next, sourceData) ? null : (object)next, OnDataChanged);
                OnDataChanged(null);
            }
            finally
            {
                isChanging = wasChanging;
            }
        }

        private void OnDataChanged(IDependencyObject changed)
        {
            if (DataChanged != null)
                DataChanged(this);
            SetChanged();
        }
    }
}
