/*
 * Visibility that mirrors IsTargetDone of the bound target info, re-evaluated whenever a service
 * changes.
 */
using System.Collections;
using TordeRel;

public class IsTargetDoneVisibility : Visibility
{
	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.binding, null, false, true));
		yield break;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// Reads Data without a null check, so the binding must hold a target when services change.
		this.SetVisible(this.binding.Data.IsTargetDone());
	}

	private IBinding<TargetInfo> binding;
}
