/*
 * Shows in a TextMeshPro label how many trophies of the configured classes have been collected. It
 * fetches the TrophyManager service during startup and rewrites the label each time that service
 * reports a change.
 */
using TordeRel;
using System.Collections;
using TMPro;
using UnityEngine;

public class CurTrophiesCountText : InitializationBehaviour
{
    TrophyManager manager;
    TextMeshProUGUI text;
    /// <summary>
    /// Trophy classes whose collected counts the manager totals; the array starts with one element.
    /// </summary>
    public ATrophy.TrophyClass[] classes = new ATrophy.TrophyClass[1];

    StringFormatter stringFormatter = new StringFormatter(64);

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out manager));

        text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(manager))
        {
            text.text = string.Empty;
            text.text = stringFormatter.GetValueString(manager.getTotalCollectedTrophiesCount(classes));
        }
    }
}
