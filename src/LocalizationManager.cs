/*
 * Loads "key=value" string tables from text assets and replaces bracketed tags in text with the
 * current language's strings. LocalizationManager persists across scenes, picks the language from
 * God.currentLanguage on start, and re-localizes every LabelLocalization and raises OnLocalization
 * whenever the language changes or a level loads.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class Language
{
	public string Code;
	public TextAsset StringFile;

	/// <summary>
	/// Filled lazily by LoadLanguage on first GetString or AddEntry.
	/// </summary>
	Dictionary<string, string> _strings;

	public string GetString (string tag)
	{
		if (_strings == null) {
				LoadLanguage ();
		}
		if (_strings.ContainsKey(tag)) {
			return _strings[tag];
		} else {
			// A missing tag returns the empty string, which Localize treats as a signal to stop
			// replacing.
			return string.Empty;
		}
	}

	public void LoadLanguage()
	{
		_strings = new Dictionary<string, string> ();
		// A missing or empty asset leaves an empty table, so every lookup returns the empty
		// string.
		if (StringFile == null || StringFile.text == string.Empty)
			return;
		foreach (string line in StringFile.text.Split ('\n')) {
			// Trimming '\r' accepts CRLF files. Only the text between the first and second '='
			// becomes the value.
			string[] pair = line.TrimEnd ('\r').Split ('=');
			if (pair.Length < 2 || pair [0] == string.Empty) {
				continue;
			}
			// Regex.Unescape turns escapes such as "\n" into real characters. Dictionary.Add
			// throws on a repeated key.
			_strings.Add(pair[0], Regex.Unescape(pair[1]));
		}
	}
		
	// save the language to a set of strings.
	public List<string> SaveLanguage()
	{		
		List<string> o = new List<string> ();
		if (_strings == null) {
			return o;
		}
		foreach(KeyValuePair<string, string> s in _strings) {
			// Values are written back as stored, after unescaping.
			o.Add (s.Key + "=" + s.Value);
		}			
		return o;
	}
		
	public void AddEntry(string tag, string value)
	{
		if(_strings == null) {
			LoadLanguage ();
		}
		// Adds a new tag or overwrites an existing one.
		if (!_strings.ContainsKey(tag)) {
			_strings.Add (tag, value);
		} else {
			_strings [tag] = value;
		}
	}
}

public class LocalizationManager	 : Singleton<LocalizationManager>{

    public static LocalizationManager _localizationManager;
	[SerializeField]
	public Language _current;

	[SerializeField]
	public List<Language> _languages;


	public delegate void Callback();

	public event Callback OnLocalization = delegate {};

	public Language Current { get { return _current; } }

	// Use this for initialization
	void Awake () 
	{
        // Persisting the object keeps the loaded tables and the chosen language across scenes.
        DontDestroyOnLoad(this.gameObject);
        _localizationManager = this;
	}

	void Start() 
	{
        SetLanguage(_languages[God._god.currentLanguage]);

    }

	public static string Localize(string text)
	{
		// i holds the position of the last tag handled. Each pass takes the last '[' in the text,
		// and the loop stops once that is no longer before i, or when i reaches 0.
		int i = text.Length;
		do {
			int j = text.LastIndexOf ('[');
			if (j == -1) {
				i = -1;
				continue;
			}
			int k = text.IndexOf (']', j);
			if (k == -1) {
				i = -1;
				continue;
			}
			if (k <= j) {
				i = -1;
				continue;
			}
			if (j >= i) {
				i = -1;
				continue;
			}
			i = j;

            // For example, with "[A] [B]": B at 4 is replaced first, then A at 0, and i = 0 ends
            // the loop.
            string tag = text.Substring (j + 1, k - j - 1);
            string localized = LocalizationManager.Instance.Current.GetString(tag);
			// One untranslated tag stops the whole pass and leaves any earlier tags unreplaced.
			if (localized == string.Empty) {
				i = -1;
				break;
			}
			// Replace swaps every occurrence of the same tag at once.
			text = text.Replace("[" + tag + "]", localized);

		} while(i > 0);
			return text;
	}

	public Language GetLanguage(string langCode)
	{
		// Returns null when there is no list or no language has the given code.
		if (_languages == null) {
			return null;
		}
		foreach (Language l in _languages) {
			if (l.Code == langCode) {
				return l;
			}
		}
		return null;
	}

	public void AddLanguage(Language l)
	{
		// Contains compares by Equals, which Language does not override, so duplicates are
		// detected by reference.
		if (!_languages.Contains(l)) {
			_languages.Add (l);
		}
	}

	public void SetLanguage(Language l)
	{
		_current = l;
		UpdateLabels ();
	}

	//Level was loaded, update objects with the Localize component.
	public void OnLevelWasLoaded(int i)
	{
		UpdateLabels ();
	}

	// really just scan every object that has the Localize script and translate it.
	public void UpdateLabels()
	{
		// FindObjectsOfTypeAll also returns inactive labels, so hidden UI is translated before it
		// is shown.
		foreach (LabelLocalization label in Resources.FindObjectsOfTypeAll<LabelLocalization> ()) {
			label.Localize ();
		}
		// The empty default delegate means the event can be raised with no subscribers and no null
		// check.
		OnLocalization ();
	}
}
