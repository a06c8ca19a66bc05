using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Localizer whose language can be chosen (LanguageSelector, the cheat menu). The chosen language is saved as the
/// "language" preference, which LanguageSelector reads back on the next start.
/// </summary>
public class ConfigurableLocalizer : Localizer
{
    /// <summary>The languages the table has a column for, in column order.</summary>
    public IEnumerable<Localisation> localisations
    {
        get { return languages; }
    }

    /// <summary>The texts of the language named id ("English", "German", …), or null if there is no such column.</summary>
    public Localisation GetLanguageImplementation(string id)
    {
        return FindLanguage(id);
    }

    /// <summary>Switches to the language named id and saves it; an id without a column is only logged.</summary>
    public void SetLanguage(string id)
    {
        Localisation language = GetLanguageImplementation(id);
        if (language == null)
        {
            Debug.LogWarning("Language implementation not found: " + id);
            return;
        }
        PlayerPrefs.SetString("language", id);
        Select(language);
    }
}
