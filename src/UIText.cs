using System.Collections;
using TMPro;
using TordeRel;

/// <summary>
/// A text that shows what GetText makes of its service T (a manager, a profile or a binding, found on this
/// object, its parents or in the scene). The TextMeshProUGUI on the same GameObject is rewritten on every
/// service change, including changes of services a subclass gets for itself.
/// </summary>
public abstract class UIText<T> : InitializationBehaviour where T : class
{
	/// <summary>
	/// Assigned by the base AwakeEx, so a subclass can use it once that has run.
	/// </summary>
	protected T service;

	private TextMeshProUGUI text;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref service));
		text = GetComponent<TextMeshProUGUI>();
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		text.text = GetText(service);
	}

	/// <summary>
	/// The text to show for the service; null shows no text.
	/// </summary>
	protected abstract string GetText(T service);
}
