using System.Collections;
using TMPro;
using TordeRel;
using UnityEngine;

/// <summary>
/// Writes the localized text of a key into the TextMeshProUGUI of its object: PostProcess(localizer.Text(GetKey())),
/// refreshed on every service change, a language switch included. An empty key looks nothing up and shows nothing.
/// </summary>
public class LocalizedText : InitializationBehaviour
{
    [SerializeField]
    private string key;

    private Localizer localizer;
    private TextMeshProUGUI text;

    protected override IEnumerable AwakeEx()
    {
        text = GetComponent<TextMeshProUGUI>();
        yield return WaitAll(base.AwakeEx(), GetService(ref localizer));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        string currentKey = GetKey();
        text.text = string.IsNullOrEmpty(currentKey) ? string.Empty : PostProcess(localizer.Text(currentKey));
    }

    /// <summary>The key to look up; by default the one set on the component.</summary>
    protected virtual string GetKey()
    {
        return key;
    }

    /// <summary>Adapts the looked-up text before it is shown; by default it is shown as it is.</summary>
    protected virtual string PostProcess(string localizedText)
    {
        return localizedText;
    }
}
