using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CsvHelper;
using TordeRel;
using UnityEngine;

/// <summary>
/// Looks up the game's texts by key in the current language. The texts come from one table, a TextAsset the scene
/// assigns: a first column of keys and one column per language, headed by the language's name ("English",
/// "German", …). Until another language is chosen, and for the keys a language leaves empty, the English text is
/// used; a key missing from the table shows the key itself. Choosing a language calls SetChanged, so dependants
/// re-read their texts in OnServiceChanged (<c>if (HasChanged(localizer))</c>).
/// </summary>
public class Localizer : InitializationBehaviour
{
    /// <summary>The texts of one language column.</summary>
    public class Localisation
    {
        public readonly string name;
        internal readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        internal Localisation(string name)
        {
            this.name = name;
        }
    }

    private const string FallbackLanguage = "English";

    [SerializeField]
    private TextAsset localizationTable;

    /// <summary>The languages of the table, in column order.</summary>
    protected readonly List<Localisation> languages = new List<Localisation>();

    private Localisation current;
    private Localisation fallback;

    protected override IEnumerable AwakeEx()
    {
        ReadTable();
        yield return base.AwakeEx();
    }

    /// <summary>The text of key in the current language, else in English, else the key itself.</summary>
    public string Text(string key)
    {
        // Unity serializes an unset key as "", the stand-in leaves it null; both show as they are.
        if (string.IsNullOrEmpty(key))
        {
            return key;
        }
        string text;
        if (current != null && current.texts.TryGetValue(key, out text) && text.Length > 0)
        {
            return text;
        }
        if (fallback != null && fallback.texts.TryGetValue(key, out text) && text.Length > 0)
        {
            return text;
        }
        return key;
    }

    /// <summary>The language named id, or null if the table has no column for it.</summary>
    protected Localisation FindLanguage(string id)
    {
        return languages.Find(l => l.name == id);
    }

    /// <summary>Makes language the current one and, if that changes it, tells the dependants.</summary>
    protected void Select(Localisation language)
    {
        if (language == current)
        {
            return;
        }
        current = language;
        SetChanged();
    }

    private void ReadTable()
    {
        using (var stream = new MemoryStream(localizationTable.bytes))
        using (var textReader = new StreamReader(stream, Encoding.UTF8))
        using (var reader = new CsvReader(textReader))
        {
            if (!reader.Read())
            {
                return;
            }
            reader.ReadHeader();
            string[] header = reader.Context.HeaderRecord;
            for (int i = 1; i < header.Length; i++)
            {
                languages.Add(new Localisation(header[i].Trim()));
            }
            while (reader.Read())
            {
                string key = reader.GetField(0);
                for (int i = 1; i < header.Length; i++)
                {
                    string text;
                    if (reader.TryGetField(i, out text))
                    {
                        languages[i - 1].texts[key] = text;
                    }
                }
            }
        }
        fallback = FindLanguage(FallbackLanguage);
        current = fallback;
    }
}
