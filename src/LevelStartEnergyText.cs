/*
 * Shows the bound level's full energy cost to start, as returned by GetFullEnergyCostsToStart(0),
 * in the TextMeshPro label on the same object.
 */
using System.Collections;

public class LevelStartEnergyText : TordeRel.InitializationBehaviour
{
	protected override IEnumerable AwakeEx()
	{
		yield return TordeRel.InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.binding, null, false, true));
		this.text = base.GetComponent<TMPro.TextMeshProUGUI>();
		yield break;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// A null level clears the label to an empty string instead of showing a number.
		this.text.text = ((this.binding.Data == null) ? string.Empty : this.binding.Data.GetFullEnergyCostsToStart(0).ToString());
	}

	private TordeRel.IBinding<LevelTargetInfo> binding;

	private TMPro.TextMeshProUGUI text;
}
