// Stands in for the PlayerPrefsX helper script: Vector3 arrays kept in PlayerPrefs as one string.
using UnityEngine;
using System.Globalization;
using System.Text;

public static class PlayerPrefsX {

	public static void SetVector3Array(string key, Vector3[] values) {
		StringBuilder s = new StringBuilder();
		foreach(Vector3 v in values) {
			if(s.Length > 0)
				s.Append(';');
			s.Append(Format(v.x)).Append(',').Append(Format(v.y)).Append(',').Append(Format(v.z));
		}
		PlayerPrefs.SetString(key, s.ToString());
	}

	/// <summary>
	/// An empty array when the key is missing or empty.
	/// </summary>
	public static Vector3[] GetVector3Array(string key) {
		string s = PlayerPrefs.GetString(key);
		if(string.IsNullOrEmpty(s))
			return new Vector3[0];
		string[] items = s.Split(';');
		Vector3[] values = new Vector3[items.Length];
		for(int i = 0; i < items.Length; i++) {
			string[] c = items[i].Split(',');
			values[i] = new Vector3(Parse(c[0]), Parse(c[1]), Parse(c[2]));
		}
		return values;
	}

	static string Format(float f) {
		return f.ToString("R", CultureInfo.InvariantCulture);
	}

	static float Parse(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
