/*
 * Loads one string table per language from JSON text assets in Awake and answers lookups from the
 * selected table. Changing LanguageID swaps the table and calls Localize on every registered
 * tk2dTextMeshLocalizer so shown text refreshes. On first play the saved language is picked from
 * the system language, and Awake then steps LanguageID up to the saved index.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using SimpleJSON;

public class DalrilinLocale : DalrilinSingleton<DalrilinLocale>
{
	[SerializeField]
	private TextAsset[]				languageFiles;
	
	private List<Dictionary<string, string>> languages   = new List<Dictionary<string, string>>();
	private Dictionary<string, string>  language;
	
	/// <summary>
	/// Stays -1 until Awake loads the tables.
	/// </summary>
	private int                     	languageID = -1;
	
	public static int LanguageID
	{
		get
		{
			return Instance.languageID;
		}
		
		set
		{
			// Setting the current id again does nothing, not even a localizer refresh; other
			// values are reduced with Mod against the language count before indexing.
			if (value == Instance.languageID)
				return;
			
			Instance.languageID = value.Mod(Instance.languages.Count);
			Instance.language   = Instance.languages[Instance.languageID];
			
			foreach (var localizer in Instance.localizers)
			{
				localizer.Localize();
			}
		}
	}
	
	public static ReadOnlyCollection<Dictionary<string, string>> Languages
	{
		get 
		{
			return Instance.languages.AsReadOnly();
		}
	}
	
	public static string Get(string key)
	{
		if (!Instance.language.ContainsKey(key))
		{
			Debug.LogError("[DalrilinLocale]: Missing key '" + key + "'.");
			// A missing key is logged and returned as '$' plus the key, e.g. '$title'.
			return "$" + key;
		}
		
		return Instance.language[key];
	}
	
	private     List<tk2dTextMeshLocalizer> localizers   = new List<tk2dTextMeshLocalizer>();
	
	public static void AddLocalizer(tk2dTextMeshLocalizer textMeshLocalizer)
	{
		Instance.localizers.Add(textMeshLocalizer);
	}
	
	public static void RemoveLocalizer(tk2dTextMeshLocalizer textMeshLocalizer)
	{
		Instance.localizers.Remove(textMeshLocalizer);
	}
	
	void Awake()
	{
		try
		{
			for (var i = 0; i < languageFiles.Length; i++)
			{
				var json = JSON.Parse(languageFiles[i].text);
				var sublang = new Dictionary<string, string>();
				
				foreach (var v in json)
				{
					// Only top-level entries are read, each cast to string.
					sublang[v.Key] = (string) v.Value;
				}
				
				languages.Add(sublang);
			}
			
			languageID = 0;
			language   = languages[0];
		}
		catch (JSON.Exception e)
		{
			Debug.LogError("[DalrilinLocale]: " + e.Message + " at line " + e.Line + ".");
		}
		
		// A missing key reads as 0, so this runs whenever the flag is unset: a French system
		// language saves index 1, any other saves 0.
		if(PlayerPrefs.GetInt ("isFirstPlayedBubbleZoo") == 0)
		{
			if(Application.systemLanguage == SystemLanguage.French)
				PlayerPrefs.SetInt ("Local_Language",1);
			else
				PlayerPrefs.SetInt ("Local_Language",0);
		}
		
		// Each increment goes through the setter, so a saved 1 moves from language 0 to 1 and
		// refreshes the localizers once.
		for(int i = 0; i < PlayerPrefs.GetInt ("Local_Language");i++)
		{
			LanguageID ++;
		}
	}
}
