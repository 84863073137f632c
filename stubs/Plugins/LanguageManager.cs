// Stands in for the SmartLocalization plug-in: texts by key from one plain key=value file per language.
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization {

	public class LocalizedObject {
		public string TextValue;

		public LocalizedObject(string textValue) {
			TextValue = textValue;
		}
	}

	public class LanguageManager {

		static LanguageManager instance;

		public static LanguageManager Instance {
			get {
				if(instance == null)
					instance = new LanguageManager();
				return instance;
			}
		}

		public string LoadedLanguage { get; private set; }

		public Dictionary<string, LocalizedObject> LanguageDatabase { get; private set; }

		LanguageManager() {
			LanguageDatabase = new Dictionary<string, LocalizedObject>();
		}

		/// <summary>
		/// Loads Languages/CODE.txt beside the build: one key=value a line, "\n" in a value for a
		/// line break. A missing file leaves the loaded language as it was.
		/// </summary>
		public void ChangeLanguage(string code) {
			string path = Path.Combine(AppContext.BaseDirectory, "Languages", code + ".txt");
			if(!File.Exists(path)) {
				Debug.LogError("No language file " + path);
				return;
			}
			Dictionary<string, LocalizedObject> database = new Dictionary<string, LocalizedObject>();
			foreach(string line in File.ReadAllLines(path)) {
				int split = line.IndexOf('=');
				if(split > 0)
					database[line.Substring(0, split).Trim()] = new LocalizedObject(line.Substring(split + 1).Replace("\\n", "\n"));
			}
			LanguageDatabase = database;
			LoadedLanguage = code;
		}

		/// <summary>
		/// Null for a key the loaded language lacks.
		/// </summary>
		public string GetTextValue(string key) {
			LocalizedObject text;
			return LanguageDatabase.TryGetValue(key, out text) ? text.TextValue : null;
		}
	}
}
