/*
 * Writes the configuration's version string into the TextMeshProUGUI on the same object each time
 * the services change.
 */
using TordeRel;
using TMPro;

public class VersionLabel : InitializationBehaviour
{
	private Configuration configuration;
	private TextMeshProUGUI text;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		text = GetComponent<TextMeshProUGUI>();
		return WaitAll(base.AwakeEx(), GetService(ref configuration));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		text.text = configuration.version;
	}
}
