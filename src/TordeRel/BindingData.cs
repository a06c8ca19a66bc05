using System;

namespace TordeRel
{
    /// <summary>Follows the Changed event of a binding's Data.</summary>
    internal static class BindingData
    {
        /// <summary>
        /// Moves onChanged from the observed object to data when data is another IDependencyObject; data that is no
        /// IDependencyObject (or null) leaves nothing observed.
        /// </summary>
        internal static void Observe(ref IDependencyObject observed, object data, Action<IDependencyObject> onChanged)
        {
            var next = data as IDependencyObject;
            if (ReferenceEquals(next, observed))
                return;
            if (observed != null)
                observed.Changed -= onChanged;
            observed = next;
            if (observed != null)
                observed.Changed += onChanged;
        }
    }
}
