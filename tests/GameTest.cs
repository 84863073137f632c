using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh player for each test: the host over its own PlayerPrefs folder, the game's primitive
/// statics back at their defaults.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dir = Path.Combine(Path.GetTempPath(), "sunken-" + Guid.NewGuid().ToString("N"));
	protected readonly Host host;

	protected GameTest()
	{
		foreach (Type t in typeof(GameController).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType.IsPrimitive && !f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, Activator.CreateInstance(f.FieldType));
		host = new Host(dir);
	}

	public void Dispose()
	{
		Directory.Delete(dir, true);
	}

	/// <summary>Past the first play, at the title screen.</summary>
	protected void Begin()
	{
		PlayerPrefs.SetInt("firstPlay", 0);
		host.Start();
	}

	/// <summary>Straight into a level, as a load from the previous scene would.</summary>
	protected void Load(string level)
	{
		Begin();
		Runtime.LoadLevel(level);
		host.Frames(2);
	}

	protected void Warp(float x, float y)
	{
		host.Run("send God Warp " + x + "," + y + ",0");
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	protected static Transform Player { get { return GameObject.Find("playerSoft").transform; } }
	protected static GameController Gc { get { return Camera.main.GetComponent<GameController>(); } }
	protected static Light PlayerLight { get { return Player.GetComponentInChildren<Light>(); } }
	protected bool Said(string line) { return host.lines.Contains(line); }
}
