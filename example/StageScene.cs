/*
 * Builds the nine stage scenes from one shared layout. The stage number is used only for the stage
 * name label and for adding the tutorial to stage 1. The player and its light ball start at y 0.5,
 * the surface tagged Finish sits at y 40, and triggers, hazards and scenery are placed between and
 * around them. The camera object, named God, carries the game controller, the bubble maker, the
 * camera controller and the image effects, and each is given the objects it needs as they are
 * created. Reusable pieces such as bubbles, fragments, lanterns and fish are each built once
 * through Prefab and handed to the script that uses them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stages: the player rises from y 0.5 past fragments, checkpoints at y 10.5 and 20, obstacles,
/// a zoom-out area, a vent and a music zone to the surface at y 40. Creatures and scenery sit to
/// the sides; stage1 adds the tutorial.
/// </summary>
public static partial class Scenes
{
	static void Stage(int number)
	{
		// Ambient light is set on every stage load, and Host.Show reports its brightness.
		RenderSettings.ambientLight = new Color(0.2647059f, 0.4f, 0.5294118f);
		// MainCamera tags this object, so Camera.main finds it even though it is named God. It
		// starts level with the player at x 0, y 0.5.
		GameObject cam = MainCamera("God", new Vector3(0, 0.5f, -10), "ss_bgm_stage");
		Audio(Obj("buttonSound", cam.transform.position, cam.transform), "ss_se_button", 1f);
		// The blur plane is a child of the camera, 14 units in front of it, at world z 4.
		GameObject blurPlane = Obj("blurPlane", cam.transform.position + new Vector3(0, 0, 14), cam.transform);
		Art(blurPlane, Color.white);

		// Player must run before the camera controller below, because the controller looks up the
		// star that Player creates.
		GameObject player = Player();
		GameObject finish = Surface();

		GameController gc = cam.AddComponent<GameController>();
		gc.player = player.transform;
		// The controller holds its result and game over music as clips, not as sources in the
		// scene.
		gc.clearJingle = new AudioClip("ss_me_clear", 3f);
		gc.clearTrack = new AudioClip("ss_bgm_clear", 60f);
		gc.gameOverTrack = new AudioClip("ss_me_gameover", 4f);
		gc.buttonPressSound = new AudioClip("ss_se_button", 1f);
		// Builds the in-game canvases and connects their buttons to the controller.
		Canvases(gc, number);

		BubbleMaker maker = cam.AddComponent<BubbleMaker>();
		maker.player = player.transform;
		// Two bubble prefabs that differ only in whether JellyMesh is enabled.
		maker.bubble = Bubble("bubble", true);
		maker.bubbleHard = Bubble("bubbleHard", false);
		GameObject tapLight = Prefab("tapLight");
		// The tap light starts at zero intensity with its sprite hidden.
		tapLight.AddComponent<Light>().intensity = 0;
		tapLight.AddComponent<LineRenderer>();
		tapLight.AddComponent<SpriteRenderer>().enabled = false;
		maker.tapLightTransform = tapLight.transform;

		CameraController cc = cam.AddComponent<CameraController>();
		// The camera follows the light ball, which drifts up to the surface once the stage is clear.
		cc.player = GameObject.Find("star").transform;
		cc.blurPlane = blurPlane.transform;
		cc.clearBackground = Obj("clearBackground", new Vector3(0, 42, 10));
		// The clear background starts inactive.
		cc.clearBackground.SetActive(false);
		cc.seaGradient = Obj("seaGradient", new Vector3(0, 20, 12));
		Art(cc.seaGradient, new Color(0, 0.2f, 0.4f));
		// The sea light is tagged light and sits near the surface, at y 38.
		cc.seaLight = Obj("seaLight", new Vector3(0, 38, -2), null, "light");
		cc.seaLight.AddComponent<Light>();
		cam.AddComponent<QualityController>();
		cam.AddComponent<Vignetting>();
		cam.AddComponent<Bloom>();

		Fragments();
		Checkpoint(1, 10.5f);
		Checkpoint(2, 20f);
		// A solid rock tagged obstacle sits on the right at y 8.
		Box(Obj("rock", new Vector3(3, 8, 0), null, "obstacle"), Vector3.one, false);
		// The zoom area is a trigger tagged zoomOut, 3 tall around y 16, so it spans y 14.5 to
		// 17.5.
		Box(Obj("zoomArea", new Vector3(0, 16, 0), null, "zoomOut"), new Vector3(20, 3, 4), true);
		Vent(player.transform);
		MusicZone();
		Creatures(player.transform);
		Scenery(finish);
		if (number == 1) Tutorial(player.transform);
		Common();
	}

	static GameObject Player()
	{
		// Named playerSoft, which Host.Show looks for, and tagged Player.
		GameObject player = Obj("playerSoft", new Vector3(0, 0.5f, 0), null, "Player");
		Art(player, new Color(0.6f, 0.9f, 1f));
		// Two trigger spheres on the same object, radius 0.5 and radius 1.
		Sphere(player, 0.5f, true);
		Sphere(player, 1f, true);
		GameObject light = Obj("light", player.transform.position, player.transform);
		// This light is the only Light under the player, so show reports 0.800 until something
		// changes it.
		light.AddComponent<Light>().intensity = 0.8f;
		Art(light, new Color(1f, 0.95f, 0.6f));
		GameObject sparkle = Obj("sparkle", player.transform.position, light.transform);
		sparkle.AddComponent<ParticleSystem>();
		Art(sparkle, Color.white);
		// The star sits 0.1 below the player's centre and is also tagged Player. It is scaled to
		// 0.2 and has a kinematic body and a radius 4 trigger in its own units.
		GameObject star = Obj("star", player.transform.position + new Vector3(0, -0.1f, 0), player.transform, "Player");
		star.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		Body(star, true, false);
		Sphere(star, 4f, true);
		// JellyMesh and PlayerController are added after all the children exist.
		player.AddComponent<JellyMesh>();
		player.AddComponent<PlayerController>();
		return player;
	}

	static GameObject Surface()
	{
		GameObject finish = Obj("Finish", new Vector3(0, 40, 0), null, "Finish");
		// The solid box spans x -15 to 15 and y 39.5 to 40.5.
		Box(finish, new Vector3(30, 1, 10), false);
		Mesh mesh = new Mesh();
		Vector3[] grid = new Vector3[25];
		// Fills a 5 by 5 grid spaced 5 apart in x and 2.5 apart in z, from (-10, -5) to (10, 5).
		// For example, vertex 7 is column 2, row 1, at x 0, z -2.5.
		for (int i = 0; i < 25; i++) grid[i] = new Vector3(-10 + 5 * (i % 5), 0, -5 + 2.5f * (i / 5));
		mesh.vertices = grid;
		finish.AddComponent<MeshFilter>().sharedMesh = mesh;
		// A colour alpha of 0.6 makes the surface partly transparent.
		Art(finish, new Color(0.3f, 0.6f, 0.9f, 0.6f));
		finish.AddComponent<SeaSurface>();
		finish.AddComponent<SeaSurfaceMaterialChanger>().aboveSurfaceMaterial = new Material();
		return finish;
	}

	static Transform Bubble(string name, bool jelly)
	{
		GameObject b = Prefab(name);
		Art(b, new Color(0.8f, 0.9f, 1f, 0.5f));
		b.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		Body(b, true, false);
		Sphere(b, 0.5f, true);
		// Each bubble has a trigger sphere and a solid sphere of the same radius; the solid one
		// starts disabled.
		Sphere(b, 0.5f, false).enabled = false;
		b.AddComponent<JellyMesh>().enabled = jelly;
		b.AddComponent<ParticleSystem>();
		// The make clip appears twice: as an audio source on the bubble and as makeClip on the
		// controller.
		Audio(b, "ss_se_make", 1f);
		BubbleController bc = b.AddComponent<BubbleController>();
		bc.sphere = new Mesh();
		bc.makeClip = new AudioClip("ss_se_make", 1f);
		bc.popClip = new AudioClip("ss_se_pop", 1f);
		// Each call builds its own ring prefab for that bubble's effect.
		GameObject ring = Prefab("ring");
		ring.AddComponent<SpriteRenderer>();
		bc.effect = ring.transform;
		return b.transform;
	}

	static void Canvases(GameController gc, int number)
	{
		gc.uiCanvas = CanvasObj("uiCanvas", true);
		gc.stage = Label(gc.uiCanvas, "stage", "lc.stage");
		gc.stageName = Label(gc.uiCanvas, "stageName", number.ToString());
		// The pause button has no label.
		Btn(gc.uiCanvas, "pause", gc.Pause);

		// Disabled at start, so Host.Visible treats its buttons as absent and press resume fails
		// until the canvas is enabled.
		gc.pauseCanvas = CanvasObj("pauseCanvas", false);
		Label(gc.pauseCanvas, "pausedLabel", "lc.paused");
		Btn(gc.pauseCanvas, "resume", gc.Resume, "lc.resume");
		Btn(gc.pauseCanvas, "reload", gc.Reload, "lc.restart");
		Btn(gc.pauseCanvas, "exit", gc.Exit, "lc.exit");

		gc.gameOverCanvas = CanvasObj("gameOverCanvas", false);
		Label(gc.gameOverCanvas, "gameOverLabel", "lc.gameOver");
		// The two retry panels start hidden, out of the localizer's sight, so they hold English text.
		gc.gameOverAd = UI("gameOverAd", gc.gameOverCanvas.transform);
		Btn(gc.gameOverAd.transform, "continueAd", gc.ShowAdThenStartFromLastCheckpoint, "Watch an ad to continue");
		gc.gameOverAd.SetActive(false);
		gc.gameOverNoAd = UI("gameOverNoAd", gc.gameOverCanvas.transform);
		Btn(gc.gameOverNoAd.transform, "continueCheckpoint", gc.StartFromLastCheckpoint, "Continue from checkpoint");
		gc.gameOverNoAd.SetActive(false);
		// Retry and exit sit directly on the game over canvas, outside both continue panels.
		Btn(gc.gameOverCanvas, "retry", gc.Reload, "lc.retry");
		Btn(gc.gameOverCanvas, "exitGameOver", gc.Exit, "lc.exit");

		gc.levelClearCanvas = CanvasObj("levelClearCanvas", false);
		// The clear canvas starts both disabled and transparent through its CanvasGroup.
		gc.levelClearCanvas.gameObject.AddComponent<CanvasGroup>().alpha = 0;
		Results results = gc.levelClearCanvas.gameObject.AddComponent<Results>();
		Label(gc.levelClearCanvas, "clearLabel", "lc.clear");
		// Every label here is scaled by the group's alpha of 0. The stars and both ranks also
		// start at alpha 0 themselves, so they stay out of show even after the group is raised.
		results.stageStars = Label(gc.levelClearCanvas, "stageStars", string.Empty, 0);
		results.timeText = Label(gc.levelClearCanvas, "timeText", string.Empty);
		results.timeRank = Label(gc.levelClearCanvas, "timeRank", string.Empty, 0);
		results.fragmentsText = Label(gc.levelClearCanvas, "fragmentsText", string.Empty);
		results.fragmentsRank = Label(gc.levelClearCanvas, "fragmentsRank", string.Empty, 0);
		results.retries = Label(gc.levelClearCanvas, "retries", string.Empty);
		Btn(gc.levelClearCanvas, "next", gc.NextStage, "lc.next");
		Btn(gc.levelClearCanvas, "exitClear", gc.Exit, "lc.exit");
	}

	static void Fragments()
	{
		// One fragment prefab and one material are shared by all three balls. The prefab's body is
		// not kinematic and does not use gravity.
		GameObject fragment = Prefab("fragment");
		Art(fragment, Color.white);
		fragment.AddComponent<Light>();
		Body(fragment, false, false);
		fragment.AddComponent<FragmentController>();
		Material material = new Material();
		material.color = new Color(1f, 0.9f, 0.5f);
		// Balls at y 5, 14 and 24 on alternating sides, named fragments1 to fragments3 and tagged
		// fragments.
		Vector3[] places = { new Vector3(1.5f, 5, 0), new Vector3(-1.5f, 14, 0), new Vector3(1, 24, 0) };
		for (int i = 0; i < places.Length; i++) {
			GameObject ball = Obj("fragments" + (i + 1), places[i], null, "fragments");
			Sphere(ball, 0.5f, true);
			Audio(ball, "ss_se_fragment", 1f);
			FragmentBallController f = ball.AddComponent<FragmentBallController>();
			f.fragment = fragment.transform;
			f.fragmentMaterial = material;
		}
	}

	static void Checkpoint(int number, float y)
	{
		GameObject point = Obj("checkpoint" + number, new Vector3(0, y, 0));
		// A trigger 30 wide and 0.5 tall across the stage at height y.
		Box(point, new Vector3(30, 0.5f, 4), true);
		CheckpointController c = point.AddComponent<CheckpointController>();
		c.checkpointNumber = number;
		// The canvas is a child of the checkpoint, and its text starts at alpha 0.
		Canvas canvas = CanvasObj("checkpointCanvas" + number, true, point.transform);
		c.checkpointText = Label(canvas, "checkpointText" + number, "lc.checkpoint", 0);
		c.checkpointLinePanel = UI("checkpointPanel" + number, canvas.transform).AddComponent<Image>();
		// The panel and the line are siblings under that canvas. The cast holds because UI always
		// adds a RectTransform.
		c.checkpointLine = (RectTransform)UI("checkpointLine" + number, canvas.transform).transform;
	}

	static void Vent(Transform player)
	{
		GameObject vent = Obj("vent", new Vector3(-3, 12, 0));
		// The trigger's centre is raised 1.5 and it is 3 tall, so it spans y 12 to 15.
		Box(vent, new Vector3(1.5f, 3, 3), true, new Vector3(0, 1.5f, 0));
		vent.AddComponent<ParticleSystem>();
		Audio(vent, "ss_se_vent", 2f).loop = true;
		vent.AddComponent<ParticleChecker>().player = player;
	}

	static void MusicZone()
	{
		GameObject zone = Obj("musicZone", new Vector3(0, 30, 0));
		// The zone spans y 27 to 33.
		Box(zone, new Vector3(30, 6, 10), true);
		GameObject music = Obj("zoneMusic", zone.transform.position, zone.transform);
		// The zone music loops but does not play on awake; AudioFadeOut is given its transform and
		// has startAudioOnEnterStopOnExit set.
		Audio(music, "ss_bgm_deep", 60f).loop = true;
		AudioFadeOut fade = zone.AddComponent<AudioFadeOut>();
		fade.musicSource = music.transform;
		fade.startAudioOnEnterStopOnExit = true;
	}

	static GameObject Hazard(string name, Vector3 position, bool obstacle)
	{
		// Obstacles are tagged obstacle and get a solid sphere. Other hazards are untagged and get
		// a trigger sphere of the same 0.5 radius.
		GameObject go = Obj(name, position, null, obstacle ? "obstacle" : null);
		Art(go, Color.grey);
		Sphere(go, 0.5f, !obstacle);
		return go;
	}

	static void Creatures(Transform player)
	{
		// Both sharks are obstacles and are given the player's transform.
		Hazard("shark", new Vector3(8, 18, 0), true).AddComponent<SharkController>().player = player;
		Hazard("shark2", new Vector3(-8, 22, 0), true).AddComponent<SharkController2>().player = player;

		JumpingShellController shell = Hazard("shell", new Vector3(6, 2, 0), false).AddComponent<JumpingShellController>();
		// The shell halves sit 0.2 above and 0.2 below the shell's centre, with the pearl at the
		// centre, all as children of the shell.
		shell.upShell = Obj("upShell", new Vector3(6, 2.2f, 0), shell.transform).transform;
		shell.downShell = Obj("downShell", new Vector3(6, 1.8f, 0), shell.transform).transform;
		shell.pearl = Obj("pearl", new Vector3(6, 2, 0), shell.transform).transform;

		GameObject octopus = Hazard("octopus", new Vector3(-6, 7, 0), false);
		GameObject ink = Obj("ink", octopus.transform.position, octopus.transform);
		ink.AddComponent<ParticleEmitter>();
		ink.AddComponent<ParticleRenderer>();
		// The ink child carries a particle emitter and renderer and is handed to the octopus as
		// blackLiquid.
		octopus.AddComponent<OctopusController>().blackLiquid = ink.transform;

		GameObject jellyfish = Hazard("jellyfish", new Vector3(5, 26, 0), true);
		jellyfish.AddComponent<Animation>();
		jellyfish.AddComponent<JellyfishController>();
		Hazard("seahorse", new Vector3(-6, 28, 0), false).AddComponent<SeahorseController>();
		Hazard("stingray", new Vector3(7, 32, 0), true).AddComponent<StingrayController>();
		Hazard("fish", new Vector3(-7, 34, 0), false).AddComponent<FishController>();
		// Both whales sit behind the play plane, at z 8 and z 10.
		Hazard("whale", new Vector3(0, 36, 8), false).AddComponent<whaleController>();
		Hazard("whale2", new Vector3(0, 14, 10), false).AddComponent<whale2Controller>();
		Hazard("fog1", new Vector3(0, 25, 3), false).AddComponent<Fog1>();
		Hazard("fog2", new Vector3(0, 27, 3), false).AddComponent<Fog2>();
		Hazard("movingLight", new Vector3(2, 33, 2), false).AddComponent<LightController>();

		GameObject rock = Obj("fallingRock", new Vector3(-4, 30, 0));
		// The rock's trigger hangs below it: its centre is offset -3 and it is 6 tall, so it spans
		// y 24 to 30.
		Box(rock, new Vector3(3, 6, 4), true, new Vector3(0, -3, 0));
		Body(rock, false, false);
		// Two sources on one object, with rumble added before rockfall.
		Audio(rock, "ss_se_rumble", 2f);
		Audio(rock, "ss_se_rockfall", 3f);
		// A small rock tagged smallRock is a child, half a unit above.
		Body(Obj("smallRock", new Vector3(-4, 30.5f, 0), rock.transform, "smallRock"), false, false);
		rock.AddComponent<FallingRockController>();

		GameObject fish = Prefab("flockFish");
		Art(fish, Color.grey);
		Body(fish, true, false);
		fish.AddComponent<FlockingFishController>();
		GameObject flock = Obj("flock", new Vector3(0, 12, 6));
		Box(flock, new Vector3(8, 4, 4), true);
		FlockController fc = flock.AddComponent<FlockController>();
		// The flock is six fish built from the one prefab.
		fc.flockSize = 6;
		fc.fish = fish.transform;

		GameObject wanderer = Obj("wanderingFish", new Vector3(-5, 16, 2));
		Art(wanderer, Color.grey);
		Sphere(wanderer, 0.3f, false);
		Body(wanderer, false, false);
		// The wandering fish has a solid sphere and a body that is not kinematic and has no
		// gravity.
		wanderer.AddComponent<FishMovements>().maxDist = 2f;
	}

	static void Scenery(GameObject finish)
	{
		GameObject glow = Obj("glow", new Vector3(0, 10, 5));
		// The glow sprite starts at alpha 0.3.
		glow.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
		glow.AddComponent<AlphaChanger>();
		GameObject coral = Obj("coral", new Vector3(-2, 1, 3));
		Art(coral, Color.red);
		ColorChanger changer = coral.AddComponent<ColorChanger>();
		// The end colour is the start colour with every channel halved: 0.8, 0.2, 0.3 becomes 0.4,
		// 0.1, 0.15.
		changer.start = new Color(0.8f, 0.2f, 0.3f);
		changer.end = new Color(0.4f, 0.1f, 0.15f);
		Art(Obj("backgroundRocks", new Vector3(0, 15, 8)), Color.grey).gameObject.AddComponent<BackgroundMover>();
		Art(Obj("plankton", new Vector3(1, 18, 4)), Color.white).gameObject.AddComponent<BackgroundMoverRandom>();
		// The boat sits half a unit above the surface; the beam, lanterns, star and clouds are
		// higher still.
		Art(Obj("boat", new Vector3(3, 40.5f, 2)), Color.white).gameObject.AddComponent<BoatMovementController>();
		GameObject beam = Obj("lighthouseBeam", new Vector3(-4, 43, 5));
		beam.AddComponent<SpriteRenderer>();
		beam.AddComponent<LighthouseLightEffect>();
		GameObject lantern = Prefab("lantern");
		Art(lantern, new Color(1f, 0.6f, 0.2f));
		Body(lantern, false, false);
		GameObject lanterns = Obj("lanterns", new Vector3(0, 42, 6));
		Box(lanterns, new Vector3(10, 2, 2), true);
		LanternController lc = lanterns.AddComponent<LanternController>();
		lc.lantern = lantern.transform;
		// Five lanterns from one prefab, inside a trigger 10 wide at y 42.
		lc.number = 5;
		Art(Obj("twinklingStar", new Vector3(2, 45, 10)), Color.white).gameObject.AddComponent<TwinklingStarEffect>();
		GameObject caustics = Obj("caustics", new Vector3(0, 30, -1));
		caustics.AddComponent<Projector>().material = new Material();
		// Three blank 8 by 8 frames for the projector animation.
		caustics.AddComponent<AnimatedProjector>().frames = new[] { new Texture2D(8, 8), new Texture2D(8, 8), new Texture2D(8, 8) };
		Art(Obj("clouds", new Vector3(0, 48, 0)), Color.white).gameObject.AddComponent<SurroundClouds>();
		GameObject particles = Obj("bubbleParticles", new Vector3(0, 5, 2));
		particles.AddComponent<ParticleSystem>();
		particles.AddComponent<particleController>();
		GameObject group = Obj("group", new Vector3(-3, 5, 4));
		Art(group, Color.grey);
		// MoveGroup lives on its own object and is given the group's transform.
		Obj("debugMover", Vector3.zero).AddComponent<MoveGroup>().group = group.transform;
	}

	static void Tutorial(Transform player)
	{
		// The tutorial canvas is enabled, so each message's visibility depends on its own alpha.
		Canvas canvas = CanvasObj("tutorialCanvas", true);
		GameObject area = Obj("tutorial", new Vector3(0, 1, 0));
		Box(area, new Vector3(8, 4, 4), true);
		TutorialController tc = area.AddComponent<TutorialController>();
		tc.delay = 1f;
		// The drag message starts at alpha 0.
		tc.message = Label(canvas, "tutorialMessage", "lc.tutorialDrag", 0);
		tc.sprites = Obj("tutorialSprites", new Vector3(0, 1, -1)).transform;
		// The drag and tap hints are children of tutorialSprites; the drag circle is not.
		GameObject drag = Obj("dragHint", new Vector3(-1, 1, -1), tc.sprites);
		drag.AddComponent<SpriteRenderer>();
		GameObject circle = Obj("dragCircle", new Vector3(-1, 1, -1));
		circle.AddComponent<SpriteRenderer>();
		drag.AddComponent<DragAnimation>().circle = circle.transform;
		// Both hint animations start disabled.
		drag.GetComponent<DragAnimation>().enabled = false;
		GameObject tap = Obj("tapHint", new Vector3(1, 1, -1), tc.sprites);
		tap.AddComponent<SpriteRenderer>();
		tap.AddComponent<TapEffect>().enabled = false;

		// The tap message starts fully visible and is given the player and a replacement message
		// that starts at alpha 0.
		TutorialControlMessage message = Label(canvas, "tutorialTapMessage", "lc.tutorialTap").gameObject.AddComponent<TutorialControlMessage>();
		message.player = player;
		message.replacementMessage = Label(canvas, "tutorialBelowMessage", "lc.tutorialBelow", 0).transform;

		GameObject tapIcon = Obj("pullTapIcon", new Vector3(0, 2, -1));
		tapIcon.AddComponent<LineRenderer>();
		tapIcon.AddComponent<SpriteRenderer>();
		GameObject pull = Obj("pullHint", new Vector3(0, 2, -1));
		pull.AddComponent<SpriteRenderer>();
		PullAnimation pa = pull.AddComponent<PullAnimation>();
		// The pull hint is given an offset of one unit down.
		pa.diff = new Vector3(0, -1, 0);
		pa.tapIcon = tapIcon.transform;
		GameObject quick = Obj("quickHint", new Vector3(0, 0, -1));
		quick.AddComponent<SpriteRenderer>();
		quick.AddComponent<QuickDrag>().endPosition = new Vector3(1, 0, -1);
		GameObject uiTapIcon = UI("uiTapIcon", canvas.transform);
		uiTapIcon.AddComponent<LineRenderer>();
		GameObject uiDrag = UI("uiDragHint", canvas.transform);
		// The UI drag hint is given a diff of 60 up in canvas units, and the UI tap icon as its
		// tapIcon.
		uiDrag.AddComponent<UIImageDrag>().diff = new Vector3(0, 60, 0);
		uiDrag.GetComponent<UIImageDrag>().tapIcon = uiTapIcon.transform;
	}
}
