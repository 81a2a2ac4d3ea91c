using System.Collections.Generic;
using UnityEngine;
using System.Linq;


/* 	
	Class: XLocalization
	Description: This class contains the main functions for all localization engine.
*/
public static class XLocalization
{
	private static FontMap fontmap;

	/// <summary>
	/// Gets or sets the language.
	/// </summary>
	/// <value>The language.</value>
	static string currentLanguage = "English";
	public static string language
	{
		get
		{
			return currentLanguage;
		}
		set
		{
			// The table is reloaded and registered XLocalize objects are refreshed before
			// currentLanguage changes. The column comes from langIndex, and during the refresh
			// this property still returns the old name.
			localizationLoaded = false;
			Load();
			foreach (GameObject lcGameObject in localizeGameObjects)
			{
				if (lcGameObject != null)
				{
					lcGameObject.GetComponent<XLocalize>().LoadKey();
				}
			}
			currentLanguage = value;
		}
	}

	public static int langIndex = 0;

	/// <summary>
	/// Path to the loc file.
	/// </summary>
	public static string filePath = "Localization/loc";

	/// <summary>
	/// Loads the localization file through the dictionary.
	/// </summary>
	public static void LoadLocalization()
	{
		// Loads only while localizationLoaded is false. The table is cleared first, so entries
		// added with Set are lost.
		if (!localizationLoaded)
		{
			dictionary.Clear();

			string[] lineSeparater = new string[] {"\n"};

			TextAsset langFileRAW = (TextAsset)Resources.Load(filePath, typeof(TextAsset));

			if (langFileRAW == null)
			{
				Debug.LogWarning("[Localization] Localization not found: " + filePath);
				return;
			}
			List<string> lines = langFileRAW.text.Split(lineSeparater, System.StringSplitOptions.None).ToList(); 

			string[] fieldSeparator = new string[] {"\t", "|"};
			// Starts at 1 to skip the header row. Fields are split on tab or '|'. With langIndex
			// 1, the row "k\ta\tb" maps k to b.
			for (int i = 1; i < lines.Count; i++)
			{
				string line = lines[i];
				line = line.Replace("\"", string.Empty);

				var fields = line.Split(fieldSeparator, System.StringSplitOptions.None).ToArray();
				// Rows without a field for the language are skipped. For a duplicate key, the
				// first value is kept and an error is logged.
				if (fields.Length > langIndex + 1)
				{
					if(dictionary.ContainsKey( fields[0]))
                    {
						Debug.LogErrorFormat("Dictionary already contain key: {0}", fields[0]);
                    }
                    else
                    {
						dictionary.Add(fields[0], fields[langIndex + 1]);
					}
				}
			}
			localizationLoaded = true;
		}
	}

	/// <summary>
	/// Called to load the file that contains all language keys.
	/// </summary>
	public static void Load()
	{
		LoadLocalization();
	}
	private static Dictionary<string, string> dictionary = new Dictionary<string, string>();

	/// <summary>
	/// Variable that determines if the localization is loaded or not.
	/// </summary>
	public static bool localizationLoaded = false;

	/// <summary>
	/// Gets the language entry.
	/// </summary>
	/// <param name="key">Key.</param>
	public static string Get(string key)
	{
		// Returns the key unchanged when the table is not loaded or has no such key. "<NL>"
		// becomes a newline.
		if (localizationLoaded && dictionary.ContainsKey(key))
		{
			string res = dictionary[key];

            res = res.Replace("<NL>", "\n");
            return res;
		}
		return key;
	}

	/// <summary>
	/// Gets the language entry based on key but also has parameter to replace exposed keys with variables during run time.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="variables">Variables.</param>
	public static string Get(string key, Dictionary<string, object> variables)
	{
		// Before loading, the raw key is returned without any substitution.
		if (!localizationLoaded) return key;

		string res = Get(key);

		if (variables != null)
		{
			foreach (var item in variables)
			{
				// Each placeholder is replaced literally, in dictionary order, by the value's
				// ToString.
				res = res.Replace(item.Key, item.Value.ToString());
			}
		}

		return res;
    }


    static List<GameObject> localizeGameObjects = new List<GameObject>();
	/// <summary>
	/// Records each GameObject once, so a language change can call LoadKey on its XLocalize. An
	/// empty value counts as missing and logs a warning.
	/// </summary>
	public static string Get(GameObject currentGameObject,string key)
	{
		bool isNew = true;

		foreach (GameObject lcGameObject in localizeGameObjects)
		{
			if (lcGameObject == currentGameObject)
			{
				isNew = false;
			}
		}
		if (isNew)
		{
			localizeGameObjects.Add(currentGameObject);
		}


		if (localizationLoaded){
			if(dictionary.ContainsKey(key) && dictionary[key]!=string.Empty)
			{
				

				string res = dictionary[key];
				res = res.Replace ("<NL>", "\n");
				return res;
			}
			else
			{
				Debug.LogWarning("[Localization] Could not find the key " + key);
			}
		}
		return key;
	}

	/// <summary>
	/// Set a language entry.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static void Set(string key, string value)
	{
		if (!localizationLoaded)
		{
			Load();
		}
		if (dictionary.ContainsKey(key))
		{
			// The table is rebuilt so the key keeps its position with the new value. New keys are
			// added at the end. Nothing is saved to the file.
			Dictionary<string, string> tempDict = new Dictionary<string, string>(dictionary); 
			List<string> ks = new List<string>(dictionary.Keys);
			dictionary.Clear();

			foreach (string k  in ks)
			{
				if (k == key)
				{
					dictionary.Add(key, value);
				}
				else
				{
					dictionary.Add(k, tempDict[k]);
				}
			}
		}
		else
		{
			dictionary.Add(key, value);
		}
	}


    /// <summary>
    /// Gets and returns the localized font from the font map
    /// </summary>
    public static Font GetCurrentFont(FontMap data)
    {
        // Loads the table first. A null map gives null.
        Load();
        if (data != null)
            return data.GetFontByID(language);
        return null;
    }
}
