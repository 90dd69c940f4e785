/*
 * Loads a flat JSON object of key-to-text pairs from
 * StreamingAssets/Localization/Local_<language>.json through FullSerializer and looks texts up by
 * key. setLocalization must run before getText, because the dictionary is null until a file has
 * been loaded.
 */
using System;
using System.IO;
using System.Collections.Generic;

using UnityEngine;

using FullSerializer;


public class LocalizationManager {

	public  const string LOCAL_ENGLISH = "English";
	public  const string LOCAL_RUSSIAN = "Russian";
	public  const string LOCAL_DEFAULT = LOCAL_ENGLISH;
	private Dictionary<string, string> texts;
	
	#region Public_Variables
	public string currentLanguage;
	#endregion
	
	#region Public_Methods
	public void setLocalization (string language) {
        string path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "Localization", "Local_" + language + ".json");
		// Any language without a file falls back to English: asking for "German" with no
		// Local_German.json loads Local_English.json and sets currentLanguage to English.
		if (!File.Exists(path)) {
            path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "Localization", "Local_" + LOCAL_ENGLISH + ".json");
			language = LOCAL_ENGLISH;
		}
		
		// The exception is reached only when the English file is missing too.
		if (File.Exists(path)) {
			string       str  = File.ReadAllText(path);
            fsSerializer _serializer = new fsSerializer();
            fsData data = fsJsonParser.Parse(str);
            // A new dictionary is made on each call, so switching language drops every key of the
            // previous one.
            texts = new Dictionary<string, string>();
            _serializer.TryDeserialize<Dictionary<string, string>>(data, ref texts);
			currentLanguage = language;
		} else throw new Exception("Localization Error!: " + language + " does not have a .txt resource!");
	}

	public string getText (string identifier) {
		if (!texts.ContainsKey(identifier)) {
			Debug.Log("Localization Error!: " + identifier + " does not have an associated string!");
			// Missing keys return null, which concatenation turns into empty text in messages such
			// as those in EpisodeButton.
			return null;
		} else {
			return texts[identifier];
		}
	}
#endregion

}
