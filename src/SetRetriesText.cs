/*
 * Writes the injected LevelRetries count into the TextMeshProUGUI on the same object each time the
 * service changes.
 */
using TordeRel;
using System.Collections;
using TMPro;

public class SetRetriesText : InitializationBehaviour
{
    LevelRetries levelRetries;
    TextMeshProUGUI text;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref levelRetries));

        // Looked up after injection; OnServiceChanged writes to it without a null check.
        text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        text.text = levelRetries.RetriesLeft.ToString();
    }
}
