using System.Collections;

namespace TordeRel
{
    /// <summary>
    /// A binding that computes its Data from its own services: once it is initialised, every read of Data calls
    /// GetData (before, Data is default). Subclasses announce changes themselves with SetChanged, usually as
    /// <c>if (HasChanged(service)) SetChanged();</c>. When the Data read last is an IDependencyObject, its changes are
    /// announced too.
    /// </summary>
    public abstract class Binding<T> : InitializationBehaviour, IBinding<T>
    {
        private IDependencyObject observed;

        /// <summary>Raised on every change this binding announces, since all of them are changes of Data.</summary>
        public event OnBindingDataChanged<T> DataChanged;

        public T Data
        {
            get
            {
                if (!IsInitialized)
                    return default(T);
                var data = GetData();
                BindingData.Observe(ref observed, data, OnDataChanged);
                return data;
            }
        }

        public bool IsBound
        {
            get { return IsInitialized && Data != null; }
        }

        /// <summary>The binding never replaces Data itself: it is computed on every read.</summary>
        bool IBinding.IsChanging
        {
            get { return false; }
        }

        protected abstract T GetData();

        protected override IEnumerable AwakeEx()
        {
            Changed += OnChanged;
            return base.AwakeEx();
        }

        protected override void OnDestroyEx()
        {
            base.OnDestroyEx();
            BindingData.Observe(ref observed, null, OnDataChanged);
        }

        private void OnChanged(IDependencyObject sender)
        {
            if (DataChanged != null)
                DataChanged(this);
        }

        private void OnDataChanged(IDependencyObject data)
        {
            SetChanged();
        }
    }
}
