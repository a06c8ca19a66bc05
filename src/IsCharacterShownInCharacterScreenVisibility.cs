/*
 * Visible only when a character is bound and its Id equals the view manager's currently viewed Id.
 * This is rechecked on every service change.
 */
using TordeRel;

public class IsCharacterShownInCharacterScreenVisibility : Visibility
{
	private IBinding<Character> binding;
	private CharacterViewManager viewManager;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(),GetService(ref binding),GetService(ref viewManager));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		SetVisible(binding.Data != null && viewManager.CurrentlyViewedCharacterId == binding.Data.Id);
	}

}
