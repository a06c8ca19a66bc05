using TordeRel;

/// <summary>
/// Declares a root binding for any target info and adds nothing to it.
/// </summary>
public class TargetRootBinding : RootBinding<TargetInfo>
{
}
