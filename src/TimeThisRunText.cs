/*
 * Shows the current round's elapsed time from the bound TimeAnalytic in a TextMeshPro label,
 * reformatting it on each service change once initialization has found the binding and the text
 * component.
 */
using TordeRel;
using System.Collections;
using UnityEngine;
using TMPro;

public class TimeThisRunText : InitializationBehaviour
{
    private TMPro.TextMeshProUGUI text;
    private IBinding<TimeAnalytic> timeAnalytic;

    /// <summary>
    /// One formatter, constructed with 32, is reused for every refresh.
    /// </summary>
    private StringFormatter stringFormatter = new StringFormatter(32);

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref timeAnalytic));

        text = GetComponent<TMPro.TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        text.text = string.Empty;

        // Passes the round time in milliseconds to the formatter.
        text.text = stringFormatter.GetTimeStringForce0Values(
            timeAnalytic.Data.TimeThisRoundMS,
            3, true, true, true, false, false, true);
    }
}
