/*
 * Narrows the source target to barrier info; any other target type gives null.
 */
using TordeRel;

public class SelectedBarrierBinding : BindingToBinding<TargetInfo, BarrierTargetInfo>
{
	protected override BarrierTargetInfo GetData(TargetInfo source)
	{
		return source as BarrierTargetInfo;
	}
}
