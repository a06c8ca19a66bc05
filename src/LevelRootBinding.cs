/*
 * Declares a root binding for level target info and adds nothing to it.
 */
using TordeRel;

public class LevelRootBinding : RootBinding<LevelTargetInfo>
{
}
