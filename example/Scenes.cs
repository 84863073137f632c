/*
 * Builds every scene in code and registers each builder under the level name the game loads: the
 * title screen, stage select, options, nine stages and the ending credits. Small helpers create
 * objects, colliders, renderers, audio sources, bodies and UI elements with the settings the
 * game's scripts read. Each scene builder then assigns the scripts' fields to the objects it has
 * just made. The three menu scenes share MainCamera and MenuMusic, and every builder ends with
 * Common.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene of the build in code, with just the objects, components and wiring that the
/// game's scripts look up or need. Art is a blank placeholder; clips are named by their role.
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		// These are the names Runtime.LoadLevel is called with, such as titleScreen from
		// Host.Start.
		Runtime.RegisterScene("titleScreen", Title);
		Runtime.RegisterScene("stageSelect", StageSelectScene);
		Runtime.RegisterScene("options", OptionsScene);
		for (int i = 1; i <= 9; i++) {
			// Copies the loop counter so each lambda keeps its own stage number. Capturing i
			// directly would give every stage the counter's final value, 10.
			int stage = i;
			Runtime.RegisterScene("stage" + stage, () => Stage(stage));
		}
		Runtime.RegisterScene("endingCredits", Credits);
	}

	static GameObject Obj(string name, Vector3 position, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, and position is in world space, so the object
		// lands at the given point wherever its parent is.
		if (parent != null) go.transform.parent = parent;
		go.transform.position = position;
		if (tag != null) go.tag = tag;
		return go;
	}

	static GameObject Prefab(string name)
	{
		return Runtime.Prefab(name);
	}

	/// <summary>A source of the named clip; only music plays on awake, the scripts play the rest.</summary>
	static AudioSource Audio(GameObject go, string clip, float length = 60f, bool playOnAwake = false)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		// Clips are built from a name and a length only.
		a.clip = new AudioClip(clip, length);
		a.playOnAwake = playOnAwake;
		return a;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger, Vector3 center = default(Vector3))
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = size;
		b.center = center;
		b.isTrigger = trigger;
		return b;
	}

	static SphereCollider Sphere(GameObject go, float radius, bool trigger)
	{
		SphereCollider s = go.AddComponent<SphereCollider>();
		s.radius = radius;
		s.isTrigger = trigger;
		return s;
	}

	static Renderer Art(GameObject go, Color color)
	{
		// Every call makes a new material, so changing one object's colour leaves the others
		// alone.
		Renderer r = go.AddComponent<Renderer>();
		r.sharedMaterial = new Material();
		r.sharedMaterial.color = color;
		return r;
	}

	static Rigidbody Body(GameObject go, bool kinematic, bool gravity)
	{
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.isKinematic = kinematic;
		rb.useGravity = gravity;
		return rb;
	}

	static GameObject UI(string name, Transform parent, float y = 0)
	{
		GameObject go = new GameObject(name);
		// The RectTransform is added before parenting. The y value is local, relative to the
		// parent.
		go.AddComponent<RectTransform>();
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(0, y, 0);
		return go;
	}

	static Canvas CanvasObj(string name, bool enabled, Transform parent = null)
	{
		GameObject go = UI(name, parent);
		Canvas c = go.AddComponent<Canvas>();
		c.enabled = enabled;
		return c;
	}

	static Text Label(Component parent, string name, string text, float alpha = 1f)
	{
		Text t = UI(name, parent.transform).AddComponent<Text>();
		t.text = text;
		// Color is a struct, so the alpha is changed on a copy and then written back.
		Color c = t.color;
		c.a = alpha;
		t.color = c;
		return t;
	}

	static Button Btn(Component parent, string name, UnityAction action, string label = null)
	{
		GameObject go = UI(name, parent.transform);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		b.onClick.AddListener(action);
		// The label becomes a child named after the button plus Label.
		if (label != null) Label(go.transform, name + "Label", label);
		return b;
	}

	static GameObject MainCamera(string name, Vector3 position, string clip)
	{
		// Camera.main looks for the MainCamera tag, so Host.Show and the game's scripts find this
		// camera whatever it is named.
		GameObject cam = Obj(name, position, null, "MainCamera");
		cam.AddComponent<Camera>();
		// The camera's own source plays the scene's looping clip on awake.
		Audio(cam, clip, 60f, true).loop = true;
		cam.AddComponent<VolumeController>();
		return cam;
	}

	/// <summary>What every scene has: the event system and the localizer.</summary>
	static void Common()
	{
		// Each builder calls this after creating all of its own objects.
		Obj("EventSystem", Vector3.zero).AddComponent<EventSystem>();
		Obj("Localizer", Vector3.zero).AddComponent<Localizer>();
	}

	static void MenuMusic()
	{
		GameObject music = Obj("titleMusic", Vector3.zero);
		Audio(music, "ss_bgm_title", 120f, true).loop = true;
		// The menu track plays on awake alongside the camera's ambience, with TitleAudioManager on
		// the same object.
		music.AddComponent<TitleAudioManager>();
	}

	static void Title()
	{
		GameObject cam = MainCamera("Main Camera", new Vector3(0, 0, -10), "ss_bgm_ambience");
		MenuMusic();
		Canvas canvas = CanvasObj("titleCanvas", true);
		// TitleScreen sits on the camera and has its blur plane and both labels assigned directly.
		TitleScreen title = cam.AddComponent<TitleScreen>();
		title.blurPlane = Obj("blurPlane", new Vector3(0, 0, 4));
		Art(title.blurPlane, Color.white);
		title.title = Label(canvas, "title", "★");
		// The tap prompt starts partly transparent, at alpha 0.7058824.
		title.tapMessage = Label(canvas, "tapMessage", "lc.tapToBegin", 0.7058824f);
		title.tapMessage.alignment = TextAnchor.MiddleCenter;
		title.tapMessage.gameObject.AddComponent<LetterSpacing>().spacing = 10f;

		// The star rests in the sky area; it flares when it falls out of it.
		GameObject star = Obj("star", new Vector3(0, 4, 0));
		Body(star, true, false);
		Sphere(star, 0.2f, false);
		Art(star, Color.white).enabled = false;
		Obj("starLight", new Vector3(0, 4, 0), star.transform).AddComponent<Light>().range = 12f;
		star.AddComponent<TitleScreenFallingStar>();
		// The sky trigger is centred at the star's height and is 1 tall, so it spans y 3.5 to 4.5.
		Box(Obj("sky", new Vector3(0, 4, 0)), new Vector3(20, 1, 4), true);
		Common();
	}

	static void StageSelectScene()
	{
		GameObject cam = MainCamera("Main Camera", new Vector3(0, 0.5f, -10), "ss_bgm_ambience");
		MenuMusic();
		StageSelect select = cam.AddComponent<StageSelect>();
		select.stageSelectCanvas = CanvasObj("stageSelectCanvas", true);
		// The CanvasGroup starts at alpha 0, so Host.Alpha reports this canvas's labels as 0 and
		// show leaves them out.
		select.stageSelectCanvas.gameObject.AddComponent<CanvasGroup>().alpha = 0;
		Btn(select.stageSelectCanvas, "options", select.LoadOptions, "lc.options");

		// Disabled at first, so Host.Visible rejects continue and restart until something enables
		// this canvas.
		select.continueCanvas = CanvasObj("continueCanvas", false);
		select.continueCanvas.gameObject.AddComponent<CanvasGroup>().alpha = 0;
		Btn(select.continueCanvas, "continue", select.ContinueLevelFromCheckPoint, "lc.continue");
		Btn(select.continueCanvas, "restart", select.StartLevelFromBeginning, "lc.restart");
		select.blurPanel = UI("blurPanel", select.continueCanvas.transform).transform;
		select.blurPanel.gameObject.SetActive(false);

		select.stageSelectButtonCanvas = CanvasObj("stageSelectButtonCanvas", true);
		select.stageSelectButtonCanvas.gameObject.AddComponent<CanvasGroup>();
		// The card row's canvas sits at x 11.2.
		select.stageSelectButtonCanvas.transform.position = new Vector3(11.2f, 0, 0);
		select.stageMaterials = new Material[9];
		for (int i = 1; i <= 9; i++) {
			int stage = i;
			// Each card's button is named by its stage number, so press 3 looks up the third card.
			// The stage value is copied per iteration, for the same reason as in Register.
			Button card = Btn(select.stageSelectButtonCanvas, stage.ToString(), () => select.LoadLevel(stage));
			card.interactable = false;
			// Cards are 2.8 apart in local x: stage 1 at -11.2, stage 5 at 0, stage 9 at 11.2.
			// They also start non-interactable and transparent.
			card.transform.localPosition = new Vector3(-11.2f + 2.8f * (i - 1), 0, 0);
			card.gameObject.AddComponent<CanvasGroup>().alpha = 0;
			Label(card, "stars" + stage, string.Empty).transform.localPosition = new Vector3(0, -40, 0);
			Label(card, "name" + stage, "lc.stage");
			GameObject motif = Obj("stage" + stage, Vector3.zero, select.stageSelectButtonCanvas.transform);
			// Each stage's motif sits one unit behind its card.
			motif.transform.localPosition = card.transform.localPosition + new Vector3(0, 0, 1);
			Art(motif, Color.white).enabled = false;
			select.stageMaterials[i - 1] = new Material();
			// Hue rises and brightness falls with the stage number. Stage 1 gives hue 0.57 and
			// brightness 0.73; stage 9 gives hue 0.73 and brightness 0.17.
			select.stageMaterials[i - 1].color = HSBColor.ToColor(new HSBColor(0.55f + i * 0.02f, 0.8f, 0.8f - i * 0.07f));
		}
		// Added only after all nine cards exist.
		select.stageSelectButtonCanvas.gameObject.AddComponent<StageButtonManager>();
		select.stageSelect = new Material();
		select.stageBackground = Obj("stageBackground", new Vector3(0, 0, 10));
		Art(select.stageBackground, Color.black);
		select.activeButton = new Sprite();
		select.audioTransform = Obj("selectSound", Vector3.zero).transform;
		Audio(select.audioTransform.gameObject, "ss_se_select", 1f);
		Common();
	}

	static void OptionsScene()
	{
		MainCamera("Main Camera", new Vector3(0, 0, -10), "ss_bgm_ambience");
		MenuMusic();
		Canvas canvas = CanvasObj("optionsCanvas", true);
		Options options = canvas.gameObject.AddComponent<Options>();
		Label(canvas, "optionsTitle", "lc.options");
		Label(canvas, "bgmLabel", "lc.bgm");
		// Both sliders are set to 0.6 before their listeners are added, so that starting value is
		// never passed to SetBGM or SetSE.
		options.bgmSlider = UI("bgm", canvas.transform).AddComponent<Slider>();
		options.bgmSlider.value = 0.6f;
		options.bgmSlider.onValueChanged.AddListener(options.SetBGM);
		Label(canvas, "seLabel", "lc.se");
		options.seSlider = UI("se", canvas.transform).AddComponent<Slider>();
		options.seSlider.value = 0.6f;
		options.seSlider.onValueChanged.AddListener(options.SetSE);
		Label(canvas, "languageLabel", "lc.language");
		// The toggles are named en and ja, and those names are what press looks up; the labels are
		// only the displayed text.
		options.languageOptions = Choices(canvas, "languageOptions", options.SetLanguage, new[] { "en", "ja" }, new[] { "English", "日本語" });
		Label(canvas, "qualityLabel", "lc.quality");
		options.qualityOptions = Choices(canvas, "qualityOptions", options.SetQuality, new[] { "high", "low" }, new[] { "lc.high", "lc.low" });
		Btn(canvas, "back", options.LoadStageSelect, "lc.back");
		Btn(canvas, "deleteData", options.DeletePrefs, "lc.deleteData");
		Btn(canvas, "unlockAll", options.UnlockStages, "lc.unlockAll");
		Btn(canvas, "share", options.ShareToFacebook, "lc.share");
		// Only the achievements button's object is kept as a field. The gameCenter object starts
		// inactive.
		options.googlePlayButton = Btn(canvas, "achievements", options.LoginToGooglePlay, "lc.achievements").gameObject;
		options.gameCenterButton = UI("gameCenter", canvas.transform);
		options.gameCenterButton.SetActive(false);
		options.shareImage = new Texture2D(64, 64);
		options.shareImageJa = new Texture2D(64, 64);
		canvas.gameObject.AddComponent<snsSharing>();
		Common();
	}

	/// <summary>Toggles named by their value; turning one on turns the others off and passes its name on.</summary>
	static GameObject Choices(Canvas canvas, string name, UnityAction<string> choose, string[] values, string[] labels)
	{
		GameObject group = UI(name, canvas.transform);
		Toggle[] toggles = new Toggle[values.Length];
		for (int i = 0; i < values.Length; i++) {
			string value = values[i];
			// Each toggle's object is named by its value.
			toggles[i] = UI(value, group.transform).AddComponent<Toggle>();
			Label(toggles[i], value + "Label", labels[i]);
			// The toggle and its value are copied per iteration, so each handler refers to its
			// own.
			Toggle self = toggles[i];
			// The handler only acts when its toggle turns on. It clears every other toggle in the
			// group and then passes its value to choose. If clearing another toggle runs that
			// toggle's handler, the handler sees false and returns, so choose runs once.
			self.onValueChanged.AddListener(on => {
				if (!on) return;
				foreach (Toggle other in toggles)
					if (other != self) other.isOn = false;
				choose(value);
			});
		}
		return group;
	}

	static void Credits()
	{
		MainCamera("Main Camera", new Vector3(0, 0, -10), "ss_bgm_credits");
		GameObject roll = Obj("roll", new Vector3(0, -6, 0));
		roll.AddComponent<EndingRoll>();
		// The credits canvas is a child of the roll, which starts at y -6, so the canvas follows
		// that object's transform.
		Canvas canvas = CanvasObj("creditsCanvas", true, roll.transform);
		Label(canvas, "credits", "lc.credits");
		Common();
	}
}
