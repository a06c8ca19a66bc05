/*
 * Shows the jellies count from the bound JelliesAnalytic in a TextMeshPro label, refreshing on
 * each service change once initialization has found the binding and the text component.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class CollectedIngameLumsText : InitializationBehaviour
{
    private TMPro.TextMeshProUGUI text;
    private IBinding<JelliesAnalytic> lumAnalytic;

    /// <summary>
    /// Kept for the component's lifetime so that each refresh reuses one builder.
    /// </summary>
    private GarbageFreeStringBuilder stringBuilder = new GarbageFreeStringBuilder(16);

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref lumAnalytic));

        text = GetComponent<TMPro.TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Clears the reused builder so the new count replaces the previous one rather than being
        // appended.
        stringBuilder.Length = 0;

        text.text = string.Empty;

        text.text = stringBuilder.Append(lumAnalytic.Data.GetJelliesCount()).ToString();
    }
}
