/*
 * Shows the jump count from the bound JumpAnalytic in a TextMeshPro label, refreshing on each
 * service change after initialization.
 */
using TordeRel;
using System.Collections;
using UnityEngine;
using TMPro;

public class JumpsText : InitializationBehaviour
{
    private TMPro.TextMeshProUGUI text;
    private IBinding<JumpAnalytic> jumpAnalytic;

    /// <summary>
    /// One builder is reused for every refresh.
    /// </summary>
    private GarbageFreeStringBuilder stringBuilder = new GarbageFreeStringBuilder(16);

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref jumpAnalytic));

        text = GetComponent<TMPro.TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Resets the reused builder so that only the current count is written.
        stringBuilder.Length = 0;

        text.text = string.Empty;

        text.text = stringBuilder.Append(jumpAnalytic.Data.JumpCount).ToString();
    }
}
