namespace TordeRel
{
    /// <summary>
    /// The root of a binding chain: its Data is handed to it with SetImmediate, by the code that creates its object
    /// (usually under the Initializer lock, before it initialises) or by a subclass. Dependants find it by GetService
    /// as IBinding&lt;T&gt; or by its own type. When Data is an IDependencyObject, its changes reach the dependants too.
    /// </summary>
    public abstract class RootBinding<T> : InitializationBehaviour, IBinding<T>
    {
        private T data;
        private IDependencyObject observed;
        private bool isChanging;

        /// <summary>Raised when Data is replaced or announces a change of its own, before the dependants hear of it.</summary>
        public event OnBindingDataChanged<T> DataChanged;

        public T Data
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

        /// <summary>
        /// Replaces Data now, also with the same value or null: OnBeforeBindingChanged runs first on this binding and
        /// its dependants (those initialised), then Data is set, DataChanged is raised and SetChanged runs the
        /// dependants' OnServiceChanged. Before initialisation only the value is stored: dependants read it in their
        /// first OnServiceChanged.
        /// </summary>
        public void SetImmediate(T data)
        {
            var wasChanging = isChanging;
            isChanging = true;
            try
            {
                if (IsInitialized)
                    OnBeforeBindingChanged();
                NotifyBeforeBindingChanged();
                this.data = data;
                BindingData.Observe(ref observed, data, OnDataChanged);
                OnDataChanged(null);
            }
            finally
            {
                isChanging = wasChanging;
            }
        }

        protected override void OnDestroyEx()
        {
            base.OnDestroyEx();
            BindingData.Observe(ref observed, null, OnDataChanged);
        }

        private void OnDataChanged(IDependencyObject changed)
        {
            if (DataChanged != null)
                DataChanged(this);
            SetChanged();
        }
    }
}
