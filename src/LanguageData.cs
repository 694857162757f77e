/*
 * Looks up localized strings in a two-level dictionary read from a bundled text resource. Each
 * top-level key maps to a per-language dictionary, and a lookup picks the entry for LanguageCode,
 * which both constructors set from the device's system language.
 */
using LANROTO.DataStructure;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class LanguageData
{

	private const String DEFAULT_CODE = "English";

	private Dictionary<String, object> data;
	private Dictionary<String, object> languageData;
	private String  languageCode;

    public LanguageData()
    {
        Load(String.Empty);

        LanguageCode = Application.systemLanguage.ToString();
    }

	public LanguageData(String fileLocation)
	{
        Load(fileLocation);
        LanguageCode = Application.systemLanguage.ToString();
	}

	public String LanguageCode
	{
		get{ return languageCode; }
		set{ languageCode = value; }
	}

	public void Load(String fileLocation)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(fileLocation == String.Empty ? "Data/Language/Language" : fileLocation, typeof(TextAsset));

		data = (Dictionary<String, object>)PList.readPlistSource(textAsset.text);
	}

	/// <summary>
	/// Returns an empty string when either the key or the current language is missing. For example,
	/// a key with only an "English" entry yields empty while LanguageCode is "French".
	/// </summary>
	public String GetValueForKey(String key)
	{
		if(data.ContainsKey(key))
		{
			// This is overwritten on every lookup, so it only ever holds the entry for the last
			// key requested.
			languageData = (Dictionary<String, object>)data[key];

			if(languageData.ContainsKey(LanguageCode))
				return (String)languageData[LanguageCode];
		}

		return String.Empty;
	}
}
