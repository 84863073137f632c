// Stand-in for Unity's Time, Input, Application, PlayerPrefs and Debug; the host sets the input and the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		public static int frameCount;
		internal static double elapsed;

		public static float time { get { return (float)elapsed; } }

		internal static void Reset()
		{
			deltaTime = 0;
			timeScale = 1;
			elapsed = 0;
			frameCount = 0;
		}
	}

	/// <summary>
	/// Only Escape and Q exist here; Unity's KeyCode names every key.
	/// </summary>
	public enum KeyCode { Escape, Q }

	public static class Input
	{
		static bool held, wasHeld;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }

		/// <summary>Host: the pointer for the next frame.</summary>
		public static void SetMouse(Vector3 position, bool pressed)
		{
			mousePosition = position;
			held = pressed;
		}

		/// <summary>Host: a key pressed on the next frame.</summary>
		public static void PressKey(KeyCode key) { keys.Add(key); }

		/// <summary>
		/// Only button 0, the left button, ever reports here; Unity also reports buttons 1 and 2,
		/// which here always give false.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		internal static void EndFrame()
		{
			wasHeld = held;
			keys.Clear();
		}

		internal static void Reset()
		{
			held = wasHeld = false;
			keys.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public enum SystemLanguage { English, Japanese, Unknown }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static int targetFrameRate = -1;
		/// <summary>
		/// A settable field relative to the working folder, where Unity's is a read-only
		/// per-platform path; changing it makes PlayerPrefs load from the new folder on next use.
		/// </summary>
		public static string persistentDataPath = "save";

		/// <summary>
		/// Taken from the LANG environment variable, an unset or empty one counting as English;
		/// Unity reports the device language from a far longer list.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
				return lang == string.Empty || lang.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(string name) { Runtime.RequestLoad(name); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Runtime.quitRequested = true;
		}
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Data
		{
			get {
				if (store == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				}
				return store;
			}
		}

		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}

		/// <summary>
		/// Every change is written to the JSON file at once, where Unity keeps changes in memory
		/// until PlayerPrefs.Save or quitting.
		/// </summary>
		static void Set<T>(Dictionary<string, T> table, string key, T value)
		{
			DeleteKey(key);
			table[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) { Set(Data.ints, key, value); }
		public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }
		public static void SetString(string key, string value) { Set(Data.strings, key, value); }

		public static int GetInt(string key, int defaultValue = 0) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (!HasKey(key)) return;
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			store = new Store();
			Save();
		}

		/// <summary>Host: every key with its value, for show.</summary>
		public static IEnumerable<string> Dump()
		{
			List<string> lines = new List<string>();
			foreach (var p in Data.ints) lines.Add(p.Key + " = " + p.Value);
			foreach (var p in Data.floats) lines.Add(p.Key + " = " + p.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			foreach (var p in Data.strings) lines.Add(p.Key + " = \"" + p.Value + "\"");
			lines.Sort(StringComparer.Ordinal);
			return lines;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Runtime.log(Convert.ToString(message)); }
		public static void LogWarning(object message) { Runtime.log("Warning: " + message); }
		public static void LogError(object message) { Runtime.log("Error: " + message); }
	}
}
