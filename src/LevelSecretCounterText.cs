/*
 * Writes the selected level's gathered and total reward counts into the TextMeshPro label on the
 * same object as "gathered/total", for example 2/5.
 */
using System.Collections;
using TordeRel;

public class LevelSecretCounterText : InitializationBehaviour
{
	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.selectedLevelBinding, null, false, true));
		this.text = base.GetComponent<TMPro.TextMeshProUGUI>();
		yield break;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// Rewrites only when this binding changed and holds a level; otherwise the previous text
		// stays.
		if (base.HasChanged(this.selectedLevelBinding) && this.selectedLevelBinding.Data != null)
		{
			this.text.text = string.Concat(new object[]
			{
				this.selectedLevelBinding.Data.GetGatheredRewardCount(),
				"/",
				this.selectedLevelBinding.Data.GetRewardCount()
			});
		}
	}

	private IBinding<LevelTargetInfo> selectedLevelBinding;

	private TMPro.TextMeshProUGUI text;
}
