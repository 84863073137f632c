/*
 * Checks what happens around the player in a stage: tutorial hints, moving creatures and hazards,
 * vents, music zones, scenery and surface effects, and debug commands sent to scene objects. Each
 * test loads a stage, moves the player with Warp or sends commands, advances time, then compares
 * positions, colours, prefs-driven settings and logged lines with values taken before.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the stage holds around the player: tutorial, creatures, vents, music, scenery, debug.</summary>
public class WorldTests : GameTest
{
	[Fact]
	public void TutorialHintsFadeInChangeAfterFourLowTapsAndGoWhenLeftUpward()
	{
		Load("stage1");
		Vector3 pull = Find("pullHint").transform.position, quick = Find("quickHint").transform.position;
		host.Wait(1);
		Assert.NotEqual(pull, Find("pullHint").transform.position);
		Assert.NotEqual(quick, Find("quickHint").transform.position);
		// At 7.5 s the message is fully visible, the tap hint is animating, and the drag hint has
		// left (−1, 1, −1).
		host.Wait(6.5f);
		Assert.True(Get<Text>("tutorialMessage").color.a >= 1);
		Assert.True(Get<TapEffect>("tapHint").enabled);
		Assert.NotEqual(new Vector3(-1, 1, -1), Find("dragHint").transform.position);
		// Unity screen coordinates start at the bottom left, so (100, 100) is a low tap.
		for (int i = 0; i < 4; i++)
			host.Run("tap 100 100");
		host.Wait(8);
		Assert.Null(Find("tutorialTapMessage"));
		Assert.True(Get<Text>("tutorialBelowMessage").color.a > 0.6f);
		// Leaving upward to y 12 removes the whole tutorial within 8.5 s, while moving down to −3
		// keeps it.
		Warp(0, 12);
		host.Wait(8.5f);
		Assert.Null(Find("tutorial"));
		Assert.Null(Find("tutorialMessage"));
		Assert.Null(Find("dragHint"));
	}

	[Fact]
	public void TutorialHintsStayWhenLeftDownward()
	{
		Load("stage1");
		host.Wait(1);
		Warp(0, -3);
		host.Wait(9);
		Assert.NotNull(Find("tutorial"));
		Assert.True(Get<Text>("tutorialMessage").color.a >= 1);
	}

	[Fact]
	public void CreaturesSwimAndHazardsReactToThePlayer()
	{
		Load("stage2");
		// Every name listed here is expected to have moved after 3 s.
		string[] swimmers = { "shark", "shark2", "jellyfish", "seahorse", "stingray", "fish", "whale", "whale2", "fog1", "fog2", "wanderingFish" };
		Vector3[] start = swimmers.Select(n => Find(n).transform.position).ToArray();
		host.Wait(3);
		for (int i = 0; i < swimmers.Length; i++)
			Assert.NotEqual(start[i], Find(swimmers[i]).transform.position);
		Assert.True(Find("shell").transform.position.y > 2.5f);
		FishMovements fish = Get<FishMovements>("wanderingFish");
		// The player is placed half a unit left of the fish so that they touch.
		Vector3 touch = fish.transform.position - new Vector3(0.5f, 0, 0);
		host.Run("send God Warp " + touch.x + "," + touch.y + "," + touch.z);
		Assert.Contains("Collision", host.lines);
		// After the collision, the fish's random target stays within maxDist of its start.
		Assert.InRange(Vector3.Distance(fish.rndShift, fish.startingPoint), 0, fish.maxDist);
		Transform octopus = Find("octopus").transform;
		Assert.False(Get<ParticleEmitter>("ink").emit);
		// Reaching the octopus starts the ink.
		Warp(octopus.position.x, octopus.position.y);
		Assert.True(Get<ParticleEmitter>("ink").emit);
		Warp(-4, 27);
		host.Wait(1);
		Assert.True(Find("smallRock").transform.position.y < 30);
		// Near (−4, 27) the small rock falls at once, while the falling rock holds at 30 and drops
		// below 29 later.
		Assert.Equal(30, Find("fallingRock").transform.position.y);
		host.Wait(5);
		Assert.True(Find("fallingRock").transform.position.y < 29);
	}

	[Fact]
	public void TheSharkChasesAPlayerJustAboveThenReturns()
	{
		Load("stage2");
		host.Wait(1);
		Transform shark = Find("shark").transform;
		Warp(shark.position.x - 3, 20.5f);
		host.Wait(1);
		// A player just above the shark draws it upward, and higher up the shark returns to 18 and
		// moves on.
		Assert.True(shark.position.y > 18.2f);
		Warp(shark.position.x - 3, 25);
		host.Wait(2);
		Assert.Equal(18, shark.position.y, 2);
		Vector3 back = shark.position;
		host.Wait(0.5f);
		Assert.NotEqual(back, shark.position);
	}

	[Fact]
	public void TheFlockSwimsOnlyNearTheCamera()
	{
		Load("stage2");
		Transform fish = Find("flock").GetComponentsInChildren<FlockingFishController>()[0].transform;
		Vector3 start = fish.position;
		host.Wait(1);
		// The flock stays still while the camera is far away and starts moving once the player is
		// near y 11.
		Assert.Equal(start, fish.position);
		Warp(0, 11);
		host.Wait(1);
		Assert.NotEqual(start, fish.position);
	}

	[Fact]
	public void AVentTurnsOnAndOffAndPushesThePlayerInsideIt()
	{
		Load("stage2");
		ParticleChecker vent = Get<ParticleChecker>("vent");
		Warp(-3, 12.5f);
		host.Wait(1);
		Assert.True(vent.GetComponent<AudioSource>().isPlaying);
		// Inside the vent, its sound plays and the player is pushed up.
		Assert.True(Player.position.y > 12.6f);
		host.Wait(4.5f);
		Assert.False(vent.isOn);
		// At about 5.5 s the vent is off with its collider disabled, and 2 s later it is on again.
		Assert.False(vent.GetComponent<BoxCollider>().enabled);
		host.Wait(2);
		Assert.True(vent.isOn);
	}

	[Fact]
	public void AMusicZoneFadesItsMusicInAndOut()
	{
		Load("stage2");
		AudioSource music = Get<AudioSource>("zoneMusic");
		Warp(0, 30);
		host.Wait(1);
		Assert.True(music.isPlaying);
		// In the zone the music fades in and reaches 0.6 by 3 s, and leaving fades it out until it
		// stops.
		Assert.InRange(music.volume, 0.15f, 0.3f);
		host.Wait(2);
		Assert.Equal(0.6f, music.volume, 2);
		Warp(0, 36);
		host.Wait(1);
		Assert.InRange(music.volume, 0.3f, 0.45f);
		host.Wait(2);
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void SceneryMovesAndPulsesAndTheSurfaceWavesAndSwapsAbove()
	{
		PlayerPrefs.SetString("quality", "low");
		Load("stage2");
		// Low quality turns bloom off, and five lantern clones are spawned.
		Assert.False(Get<Bloom>("God").enabled);
		Assert.Equal(5, Object.FindObjectsOfType<Rigidbody>().Count(r => r.name == "lantern(Clone)"));
		string[] movers = { "backgroundRocks", "plankton", "boat", "lighthouseBeam" };
		Vector3[] start = movers.Select(n => Find(n).transform.position).ToArray();
		Color coral = Get<Renderer>("coral").material.color, star = Get<Renderer>("twinklingStar").material.color;
		float glow = Get<SpriteRenderer>("glow").color.a;
		HashSet<Texture> caustics = new HashSet<Texture>();
		for (int i = 0; i < 6; i++) {
			caustics.Add(Get<Projector>("caustics").material.GetTexture("_ShadowTex"));
			host.Frames(1);
		}
		// Over six frames the caustics show exactly three textures.
		Assert.Equal(3, caustics.Count);
		for (int i = 0; i < movers.Length; i++)
			Assert.NotEqual(start[i], Find(movers[i]).transform.position);
		Assert.NotEqual(coral, Get<Renderer>("coral").material.color);
		Assert.NotEqual(glow, Get<SpriteRenderer>("glow").color.a);
		Warp(0, 42);
		Vector3 wave = Get<MeshFilter>("Finish").mesh.vertices[12];
		host.Wait(6);
		Vector3[] waves = Get<MeshFilter>("Finish").mesh.vertices;
		Assert.NotEqual(wave, waves[12]);
		// Above the surface, every wave vertex stays within ±0.05, and the surface uses the
		// above-surface material.
		Assert.All(waves, v => Assert.InRange(v.y, -0.05f, 0.05f));
		Assert.Same(Get<SeaSurfaceMaterialChanger>("Finish").aboveSurfaceMaterial, Get<Renderer>("Finish").sharedMaterial);
		// The clouds' z follows the camera's z.
		Assert.Equal(Cam.z, Find("clouds").transform.position.z);
		Assert.NotEqual(star, Get<Renderer>("twinklingStar").material.color);
	}

	[Fact]
	public void DebugWarpsGathersGuardsAndMovesTheGroup()
	{
		Load("stage2");
		host.Run("tap 360 640");
		Assert.Equal(-1, Find("group").transform.position.z, 1);
		Assert.Equal(0.5f, Find("group").transform.position.y, 1);
		host.Run("send God AutoGetAllFragments");
		Assert.Empty(GameObject.FindGameObjectsWithTag("fragments"));
		// With all fragments collected and the player invincible, the warp below should not end
		// the game.
		host.Run("send playerSoft ToggleInvincibility");
		Warp(3, 8);
		// The camera snaps to the warp point at z −10.
		Assert.Equal(new Vector3(3, 8, -10), Cam);
		Assert.Equal(3, Player.position.x, 2);
		host.Wait(1);
		Assert.False(Gc.IsGameOver());
	}
}
