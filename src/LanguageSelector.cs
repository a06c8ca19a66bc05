/*
 * Picks the active localisation once the localizer service is available, trying an explicit
 * language name, then a saved player preference, then the operating system language, then a
 * fallback. A candidate is used only if the localizer has an implementation for it. A cheat menu
 * entry lists every localisation and switches to it directly.
 */
using System;
using System.Collections;
using System.Linq;
using TordeRel;
using TordeRel.CheatGui;
using UnityEngine;

public class LanguageSelector : InitializationBehaviour
{
	public string setToLanguage;

	public bool setFromPlayerPrefs;

	public string fallbackLanguage = "English";

	public bool setFromOS = true;

	private ConfigurableLocalizer configurableLocalizer;

	protected override IEnumerable AwakeEx()
	{
		// SetLanguage needs configurableLocalizer, so it runs only after both the base
		// initialisation and the service lookup have finished.
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), base.GetService(ref this.configurableLocalizer, null, false, true));
		this.SetLanguage();
		yield break;
	}

	private bool _IsStringEmpty(string s)
	{
		return string.IsNullOrEmpty(s) || s.Trim().Length == 0;
	}

	public void SetLanguage()
	{
		string language = string.Empty;
		if (!this._IsStringEmpty(this.setToLanguage) && this._SelectLanguage(this.setToLanguage))
		{
			return;
		}
		if (this.setFromPlayerPrefs)
		{
			// An unset key gives an empty string, so the length check below moves straight on to
			// the OS source.
			language = PlayerPrefs.GetString("language");
			if (language.Length > 0)
			{
				Debug.Log("PlayerPref Language: " + language);
				if (this._SelectLanguage(language))
				{
					return;
				}
			}
		}
		if (this.setFromOS)
		{
			if (Application.isEditor)
			{
				// In the editor the enum name, for example German, is used as is, with no code
				// translation.
				language = Application.systemLanguage.ToString();
			}
			else
			{
				language = AndroidHelper.GetSystemLanguage();
				// The device gives a code such as zh-TW, which is mapped to a localisation name;
				// an empty code stays empty and fails selection.
				language = this._Translate_Language_Code(language, false);
			}
			Debug.Log("OS Language: " + language);
			if (this._SelectLanguage(language))
			{
				return;
			}
		}
		if (this._IsStringEmpty(this.fallbackLanguage))
		{
			this._SelectLanguage("English");
			return;
		}
		this._SelectLanguage(this.fallbackLanguage);
	}

	private bool _SelectLanguage(string langID)
	{
		if (this.configurableLocalizer.GetLanguageImplementation(langID) != null)
		{
			this.configurableLocalizer.SetLanguage(langID);
			return true;
		}
		Debug.Log("Language implementation not found: " + langID);
		return false;
	}

	private string _GetLanguageWithoutDialect(string lang)
	{
		if (lang.Length <= 2)
		{
			return lang;
		}
		return lang.Substring(0, 2);
	}

	private string _GetDialect(string lang)
	{
		if (lang.Length <= 3)
		{
			return string.Empty;
		}
		// Skips the two-letter language and its separator, so pt-br gives br; anything up to three
		// characters has no dialect.
		return lang.Substring(3);
	}

	private string _Translate_Language_Code(string langID, bool iOS)
	{
		langID = langID.ToLowerInvariant();
		if (langID.Length == 0)
		{
			return langID;
		}
		string languageWithoutDialect = this._GetLanguageWithoutDialect(langID);
		string dialect = this._GetDialect(langID);
		switch (languageWithoutDialect)
		{
		case "en":
			return "English";
		case "de":
			return "German";
		case "fr":
			return "French";
		case "zh":
		{
			// iOS codes mark the script (zh-hant), others the region (zh-tw); any other dialect,
			// or none, gives simplified Chinese.
			bool traditional = iOS ? (dialect == "hant") : (dialect == "tw");
			return traditional ? "Chinese_Traditional" : "Chinese";
		}
		case "it":
			return "Italian";
		case "ja":
			return "Japanese";
		case "ko":
		case "kr":
			return "Korean";
		case "ru":
			return "Russian";
		case "es":
			return "Spanish";
		case "pt":
			return "Portuguese";
		case "tr":
			return "Turkish";
		case "nl":
			return "Dutch";
		default:
			Debug.Log("Unknown language: " + langID);
			// Unrecognised codes become English, so the OS step picks English whenever that
			// implementation exists and the fallback is never reached.
			return "English";
		}
	}

	[CheatGuiCustomContent]
	private TordeRel.CheatGui.Cursor ChangeLanguage(TordeRel.CheatGui.Cursor cursor)
	{
		foreach (string languageName in from l in this.configurableLocalizer.localisations
		select l.name)
		{
			Rect rect = cursor.Allocate(CheatGui.buttonHeight);
			if (GUI.Button(rect, languageName))
			{
				// Sets the name directly, without the implementation check that _SelectLanguage
				// applies.
				this.configurableLocalizer.SetLanguage(languageName);
			}
		}
		return cursor;
	}
}
