/*
 * Narrows the source target to story info; any other target type gives null.
 */
using TordeRel;

public class SelectedStoryBinding : BindingToBinding<TargetInfo, StoryTargetInfo>
{
	protected override StoryTargetInfo GetData(TargetInfo source)
	{
		return source as StoryTargetInfo;
	}
}
