namespace TordeRel
{
    /// <summary>Raised by a binding after it announced a change of its Data.</summary>
    public delegate void OnBindingDataChanged<T>(IBinding<T> binding);

    /// <summary>Something that hands its dependants a piece of data.</summary>
    public interface IBinding
    {
        /// <summary>True while the binding replaces its Data: from the dependants' OnBeforeBindingChanged until their OnServiceChanged ran.</summary>
        bool IsChanging { get; }
    }

    /// <summary>
    /// Data found by GetService (own object, parents, then the scene). Dependants learn of a change through
    /// OnServiceChanged; before a binding replaces its Data they get OnBeforeBindingChanged.
    /// </summary>
    public interface IBinding<T> : IBinding
    {
        /// <summary>The bound data; null or default while unbound.</summary>
        T Data { get; }

        /// <summary>True if the binding has data.</summary>
        bool IsBound { get; }

        event OnBindingDataChanged<T> DataChanged;
    }
}
