/*
 * Drives the game without a player from text commands. The constructor resets the runtime, sends
 * its log to Print, points save data at a chosen folder and registers the scenes, and Start then
 * loads the title screen. Script and Run turn each command into simulated pointer or key input,
 * button presses, sent messages or pause events, and each of these is followed by one or more
 * Runtime.Frame calls. Every printed line is kept in lines and also written to the console. All
 * frame loops stop once the game asks to quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: registers the scenes, loads the title screen, runs frames and
/// passes the commands of a script to the game as input.
/// </summary>
public class Host
{
	/// <summary>
	/// Every line passed to Print, in order and including the echoed commands, so a caller can
	/// inspect a run afterwards.
	/// </summary>
	public readonly List<string> lines = new List<string>();

	public Host(string dataDir)
	{
		Runtime.Reset();
		Runtime.log = Print;
		// With no target frame rate, Wait falls back to 60 frames per second.
		Application.targetFrameRate = -1;
		// Saves go under the given folder, which is made absolute here and created before any
		// scene is built.
		Application.persistentDataPath = Path.GetFullPath(dataDir);
		Directory.CreateDirectory(Application.persistentDataPath);
		Scenes.Register();
	}

	public bool Quit { get { return Runtime.quitRequested; } }

	public void Start()
	{
		// Loads the title scene and runs one frame before any command is read.
		Runtime.LoadLevel("titleScreen");
		Frames(1);
	}

	void Print(string line)
	{
		lines.Add(line);
		Console.WriteLine(line);
	}

	public void Frames(int count)
	{
		// Quit is checked before each frame, so a quitting game ends the loop early, even partway
		// through the count.
		for (int i = 0; i < count && !Quit; i++) Runtime.Frame();
	}

	public void Wait(float seconds)
	{
		// At the -1 rate set in the constructor, dt is 1/60, so wait 0.5 runs 30 frames. Any wait,
		// however short, runs at least one frame.
		float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
		Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / dt)));
	}

	public void Script(string text)
	{
		// Stops at the first line reached after the game has asked to quit.
		foreach (string line in text.Split('\n')) {
			if (Quit) return;
			Run(line);
		}
	}

	public void Run(string command)
	{
		string[] a = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Words are split on spaces. Blank lines and lines starting with # are skipped without
		// being echoed.
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		Print("> " + command.Trim());
		switch (a[0]) {
			case "tap":
				// A tap is a press and a release at one screen point, one frame each.
				Pointer(F(a[1]), F(a[2]), true, 1);
				Pointer(F(a[1]), F(a[2]), false, 1);
				break;
			case "drag":
				Pointer(F(a[1]), F(a[2]), true, 1);
				// A drag is a press at the start point, ten held moves interpolated toward the end
				// point, then a release there: twelve frames in all. For drag 0 0 100 50, the
				// fifth move is at (50, 25).
				for (int i = 1; i <= 10; i++)
					Pointer(Mathf.Lerp(F(a[1]), F(a[3]), i / 10f), Mathf.Lerp(F(a[2]), F(a[4]), i / 10f), true, 1);
				Pointer(F(a[3]), F(a[4]), false, 1);
				break;
			case "key":
				// Key names are matched to KeyCode members ignoring case.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
				Frames(1);
				break;
			case "press":
				Press(a[1], a.Length > 2 ? a[2] : null);
				Frames(1);
				break;
			case "send":
				// send OBJECT METHOD [ARG] calls the method through SendMessage with the optional
				// string argument.
				GameObject target = GameObject.Find(a[1]);
				if (target == null) Print("no object " + a[1]);
				else target.SendMessage(a[2], a.Length > 3 ? a[3] : null);
				Frames(1);
				break;
			case "wait":
				Wait(F(a[1]));
				break;
			case "background":
			case "foreground":
				// Every GameObject gets OnApplicationPause, true for background and false for
				// foreground. Objects without a handler are skipped silently.
				foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
					go.SendMessage("OnApplicationPause", a[0] == "background", SendMessageOptions.DontRequireReceiver);
				Frames(1);
				break;
			case "show":
				if (a.Length > 1) ShowObject(a[1]);
				else Show();
				break;
			default:
				Print("unknown command " + a[0]);
				break;
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	void Pointer(float x, float y, bool pressed, int frames)
	{
		Input.SetMouse(new Vector3(x, y, 0), pressed);
		Frames(frames);
	}

	void Press(string name, string value)
	{
		GameObject go = GameObject.Find(name);
		// Objects under a disabled Canvas count as absent, so buttons on a hidden pause or game
		// over canvas cannot be pressed.
		if (go == null || !Visible(go)) {
			Print("nothing to press named " + name);
			return;
		}
		// Kinds are tried in order: button, slider, toggle. A slider takes the command's second
		// word as its value, and a toggle is only ever turned on.
		if (go.GetComponent<Button>() != null) {
			if (!go.GetComponent<Button>().Press()) Print(name + " cannot be pressed now");
		} else if (go.GetComponent<Slider>() != null) go.GetComponent<Slider>().value = F(value);
		else if (go.GetComponent<Toggle>() != null) go.GetComponent<Toggle>().isOn = true;
		else Print(name + " is not a button, slider or toggle");
	}

	/// <summary>Active, and no Canvas above it is disabled.</summary>
	public static bool Visible(GameObject go)
	{
		if (!go.activeInHierarchy) return false;
		// Walks from the object itself up to the root, so a Canvas on the object also counts.
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.GetComponent<Canvas>() != null && !t.GetComponent<Canvas>().enabled) return false;
		return true;
	}

	/// <summary>A text's colour alpha times the alpha of every CanvasGroup above it.</summary>
	public static float Alpha(Text text)
	{
		float alpha = text.color.a;
		// The tapMessage label has alpha 0.7058824 and no CanvasGroup above it, so it shows as
		// 0.71. The same label under a group at alpha 0 would give 0.
		for (Transform t = text.transform; t != null; t = t.parent)
			if (t.GetComponent<CanvasGroup>() != null) alpha *= t.GetComponent<CanvasGroup>().alpha;
		return alpha;
	}

	static string V(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z); }

	void Show()
	{
		Print("level: " + Application.loadedLevelName);
		GameObject player = GameObject.Find("playerSoft");
		if (player != null) {
			Light light = player.GetComponentInChildren<Light>();
			// Reports the player's world and screen position, the intensity of the first Light
			// under the player (or off), and the brightness of the scene's ambient light.
			Print("player: " + V(player.transform.position) + " screen " + V(Camera.main.WorldToScreenPoint(player.transform.position))
				+ " light " + (light != null ? light.intensity.ToString("0.000", CultureInfo.InvariantCulture) : "off")
				+ " ambient " + HSBColor.FromColor(RenderSettings.ambientLight).b.ToString("0.000", CultureInfo.InvariantCulture));
		}
		if (Camera.main != null) Print("camera: " + V(Camera.main.transform.position));
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (Visible(t.gameObject) && Alpha(t) > 0)
				Print("text " + t.name + ": \"" + t.text + "\" alpha " + Alpha(t).ToString("0.00", CultureInfo.InvariantCulture));
		foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>())
			if (a.isPlaying) Print("audio " + a.name + ": " + a.clip.name + " volume " + a.volume.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (string pref in PlayerPrefs.Dump()) Print("pref " + pref);
	}

	void ShowObject(string name)
	{
		// Falls back to Runtime.FindAny when GameObject.Find returns null.
		GameObject go = GameObject.Find(name) ?? Runtime.FindAny(name);
		if (go == null) {
			Print("no object " + name);
			return;
		}
		Print(name + ": position " + V(go.transform.position) + " scale " + V(go.transform.localScale) + " active " + go.activeInHierarchy);
	}
}
