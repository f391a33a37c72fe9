/*
 * Picks the Localization language at startup. A saved "language" preference is used if it is one
 * of eight supported names; otherwise the device language is mapped to a name, with English as the
 * fallback. OnChangeLanguage switches to a new choice and saves it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeLocale : MonoBehaviour
{
	public SystemLanguage language = SystemLanguage.English;
	Dictionary<string, UIToggle> langToggle;
	
	private void Awake()
	{
		// Only a saved value that passes IsCorrect is kept; anything else is replaced by the
		// device language.
		string lang = PlayerPrefs.GetString("language", string.Empty);

		if(!IsCorrect(lang))
		{
			language = Application.systemLanguage;
			lang = GetLanguage();
		}

		Localization.language = lang;
	}

	string GetLanguage()
	{
		// Languages outside the eight cases, such as SystemLanguage.Dutch, map to "English".
		switch(language)
		{
			case SystemLanguage.English:
				return "English";

			case SystemLanguage.French:
				return "French";

			case SystemLanguage.German:
				return "German";

			case SystemLanguage.Italian:
				return "Italian";

			case SystemLanguage.Portuguese:
				return "Portuguese";

			case SystemLanguage.Spanish:
				return "Spanish";

			case SystemLanguage.Japanese:
				return "Japanese";

			case SystemLanguage.Russian:
				return "Russian";

			default:
				return "English";
		}
	}

	bool IsCorrect(string lang)
	{
		if(lang.Equals("English"))
			return true;
		if(lang.Equals("French"))
			return true;
		if(lang.Equals("German"))
			return true;
		if(lang.Equals("Italian"))
			return true;
		if(lang.Equals("Portuguese"))
			return true;
		if(lang.Equals("Spanish"))
			return true;
		if(lang.Equals("Japanese"))
			return true;
		if(lang.Equals("Russian"))
			return true;
		return false;
	}
	
	public void OnChangeLanguage(UILocalize local)
	{
		if(local)
		{
			Localization.language = local.key;
			// Saving the key lets the next Awake restore this language.
			PlayerPrefs.SetString("language", local.key);
		}
	}

	[EditorButton]
	void ChangeLanguage()
	{
		Localization.language = GetLanguage();
	}

} // class
