using System;

namespace TordeRel
{
    /// <summary>Something that tells its dependants when it changed.</summary>
    public interface IDependencyObject
    {
        event Action<IDependencyObject> Changed;
    }

    /// <summary>A plain object that announces its changes.</summary>
    public abstract class DependencyObject : IDependencyObject
    {
        public event Action<IDependencyObject> Changed;

        public void SetChanged()
        {
            if (Changed != null) Changed(this);
        }
    }
}
