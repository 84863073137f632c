/*
 * Picks and applies the UI language through SmartLocalization. On first run it stores "ja" for
 * Japanese systems and "en" for any other, then applies the stored language and rewrites every
 * Text. Q toggles between English and Japanese. Each switch builds a text-to-key map from the
 * current language before changing it, so texts shown in the old language can be mapped back to
 * keys.
 */
using UnityEngine;

using SmartLocalization;
using UnityEngine.UI;

public class Localizer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Once the key exists the system language is not consulted again; the Q toggle does not
		// write PlayerPrefs, so the next start uses the stored value.
		if(!PlayerPrefs.HasKey("language")){
			if(Application.systemLanguage == SystemLanguage.Japanese){
				PlayerPrefs.SetString("language","ja");
			}else if(Application.systemLanguage == SystemLanguage.English){
				PlayerPrefs.SetString("language","en");
			}else{
				PlayerPrefs.SetString("language","en");
			}
		}
		SetLanguage(PlayerPrefs.GetString("language"));
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.Q)){
            var textToKeyDictionary = GetTextToKeyDictionary();
            if (LanguageManager.Instance.LoadedLanguage == "en") {
                LanguageManager.Instance.ChangeLanguage("ja");
            } else {
                LanguageManager.Instance.ChangeLanguage("en");
            }
            ChangeTexts(textToKeyDictionary);
        }
	}

	public static void SetLanguage(string lang) {
		var textToKeyDictionary = GetTextToKeyDictionary();
		LanguageManager.Instance.ChangeLanguage (lang);
		ChangeTexts (textToKeyDictionary);
	}

	/// <summary>
	/// Inverts the loaded database from displayed text to key; if two keys share a text, the one
	/// enumerated later wins.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, string> GetTextToKeyDictionary() {
		var ret = new System.Collections.Generic.Dictionary<string, string> ();
		foreach (var keyValue in LanguageManager.Instance.LanguageDatabase) {
			ret [keyValue.Value.TextValue] = keyValue.Key;
		}
		return ret;
	}

	private static void ChangeTexts(System.Collections.Generic.Dictionary<string, string> textToKey) {
		// Only active Text objects found at the moment of the switch are rewritten.
		foreach (var text in FindObjectsOfType<Text>()) {
			if(text.text.StartsWith ("lc.")) {
				// 元から key を含んでいる場合
				text.text = LanguageManager.Instance.GetTextValue (text.text);
			}else if (textToKey != null && textToKey.ContainsKey(text.text)) {
				// 英語から各言語への置き換えの場合
				text.text = LanguageManager.Instance.GetTextValue (textToKey[text.text]);
			}
		}
	}
}
