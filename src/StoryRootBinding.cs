/*
 * Declares a root binding for story target info and adds nothing to it.
 */
using TordeRel;

public class StoryRootBinding : RootBinding<StoryTargetInfo>
{
}
