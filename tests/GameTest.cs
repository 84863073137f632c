using System;
using System.Globalization;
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
	protected readonly Host host;
	readonly string dir = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		foreach (Type t in typeof(GameController).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType.IsPrimitive && !f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, Activator.CreateInstance(f.FieldType));
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		host = new Host(dir);
		UnityEngine.Random.InitState(7);
	}

	public void Dispose()
	{
		Directory.Delete(dir, true);
	}

	/// <summary>At the title screen, past the first play.</summary>
	protected void Begin()
	{
		PlayerPrefs.SetInt("firstPlay", 0);
		host.Start();
	}

	/// <summary>Straight into a level from the title screen.</summary>
	protected void Load(string level)
	{
		Begin();
		Runtime.LoadLevel(level);
		host.Frames(2);
	}

	protected string LastLoad { get { return host.lines.FindLast(l => l.StartsWith("[load]")); } }

	protected void Warp(float x, float y)
	{
		host.Run(string.Format(CultureInfo.InvariantCulture, "send God Warp {0},{1},0", x, y));
	}

	protected void TapAt(Vector3 world)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		host.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", s.x, s.y));
	}

	/// <summary>Onto the rock, until the game over panel is up.</summary>
	protected void Die()
	{
		Warp(3, 8);
		host.Wait(4);
	}

	/// <summary>Up to the surface, until the results are up.</summary>
	protected void Clear()
	{
		Warp(0, 38.8f);
		host.Wait(8);
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }
	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	protected static Transform Player { get { return GameObject.Find("playerSoft").transform; } }
	protected static Vector3 Cam { get { return Camera.main.transform.position; } }
	protected static GameController Gc { get { return Camera.main.GetComponent<GameController>(); } }
}
