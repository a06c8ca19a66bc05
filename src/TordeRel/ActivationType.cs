namespace TordeRel
{
    /// <summary>How GameObjectHelper.Instantiate brings a new instance to life.</summary>
    public enum ActivationType
    {
        /// <summary>
        /// Instantiated as the prefab is (an active prefab wakes at once, already placed), then scaled, named and
        /// activated if it is not active yet.
        /// </summary>
        Activate,

        /// <summary>
        /// Instantiated inactive, placed, scaled and named, then activated, so that it wakes with its final settings
        /// (and, under Initializer.Lock, initializes only when the lock ends).
        /// </summary>
        DisableBeforeActivate
    }
}
