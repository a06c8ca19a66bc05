using TordeRel;

/// <summary>
/// Distinct type for a Treasure root; changes of the treasure reach the dependants through its Changed event.
/// </summary>
public class TreasureRootBinding : RootBinding<Treasure>
{
}
