/*
 * Drives the menus through the test host: each test seeds PlayerPrefs, starts or loads a scene,
 * feeds taps, keys, button presses and drags, advances time with Wait, then checks scene objects,
 * prefs and the host's logged lines. LastLoad holds the latest scene-load line, so checks after a
 * Wait show which scene a transition finally requested. With fresh prefs, host.Start takes the
 * first-play path, while tests that call Begin get the later-play title behaviour.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Title, music, stage select, options, language, credits and the text effect.</summary>
public class MenuTests : GameTest
{
	[Fact]
	public void TitleTapOnFirstPlayWipesDataAndSinksIntoStage1()
	{
		// Progress is seeded before the first start so the test can prove the first-play tap
		// deletes it.
		PlayerPrefs.SetInt("unlockedStage", 4);
		host.Start();
		Assert.Contains("Play Games: signed in as Local player", host.lines);
		host.Run("tap 360 640");
		host.Wait(1.5f);
		// After 1.5 s the title has faded fully out and both the star and the camera have moved
		// downward.
		Assert.True(Get<Text>("title").color.a <= 0);
		Assert.True(Find("star").transform.position.y < 3);
		Assert.True(Cam.y < 0);
		// By 5.5 s in total the descent has ended in the stage 1 load.
		host.Wait(4);
		Assert.Equal("[load] stage1", LastLoad);
		Assert.False(PlayerPrefs.HasKey("unlockedStage"));
	}

	[Fact]
	public void TitleTapOnLaterPlayGoesToStageSelect()
	{
		Begin();
		host.Run("tap 360 640");
		// The second tap lands during the transition, and the start event must still be logged
		// exactly once.
		host.Run("tap 360 640");
		host.Wait(5);
		Assert.Equal("[load] stageSelect", LastLoad);
		Assert.Single(host.lines, l => l == "Flurry event: start");
	}

	[Fact]
	public void TitleEscapeQuits()
	{
		Begin();
		host.Run("key Escape");
		Assert.True(host.Quit);
	}

	[Fact]
	public void MenuMusicLivesAcrossMenusAtItsVolumeAndFadesIntoAStage()
	{
		// The two volumes differ so that a mix-up between music and effect volume would fail.
		PlayerPrefs.SetFloat("bgmVolume", 0.5f);
		PlayerPrefs.SetFloat("seVolume", 0.2f);
		Begin();
		AudioSource music = Get<AudioSource>("titleMusic");
		host.Run("tap 360 640");
		host.Wait(8);
		// Assert.Same checks that the same music instance survives the move to stage select rather
		// than being re-created.
		Assert.Same(music, Get<AudioSource>("titleMusic"));
		Assert.True(music.isPlaying);
		Assert.Equal(0.5f, music.volume);
		Assert.Equal(0.2f, Get<AudioSource>("selectSound").volume);
		host.Run("press 1");
		host.Wait(1.8f);
		// Partway through the fade, the music is somewhere between 0.1 and 0.45, below its saved
		// 0.5.
		Assert.InRange(music.volume, 0.1f, 0.45f);
		host.Wait(2);
		Assert.Equal("[load] stage1", LastLoad);
		// Unity's overloaded == treats a destroyed object as null, so this shows the menu music
		// was destroyed when the stage loaded.
		Assert.True(music == null);
		// Exactly one source is playing after the load: the stage track at the saved music volume.
		AudioSource stage = Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying);
		Assert.Equal("ss_bgm_stage", stage.clip.name);
		Assert.Equal(0.5f, stage.volume);
	}

	[Fact]
	public void StageSelectShowsUnlockedStagesCentresTheLastAndSwipes()
	{
		PlayerPrefs.SetInt("unlockedStage", 3);
		PlayerPrefs.SetInt("lastStagePlayed", 2);
		PlayerPrefs.SetInt("stage1stars", 4);
		Load("stageSelect");
		host.Wait(3.5f);
		Assert.NotNull(Find("3"));
		Assert.Null(Find("4"));
		Assert.Equal("★★★★☆", Get<Text>("stars1").text);
		Transform cards = Find("stageSelectButtonCanvas").transform;
		// Card positions step by 2.8 per stage: 11.2 centres stage 1, 8.4 stage 2 and 5.6 stage 3,
		// so x = 14 − 2.8 × stage.
		Assert.Equal(8.4f, cards.position.x, 3);
		// A leftward drag from x 500 to 200 advances one card, from stage 2 to stage 3.
		host.Run("drag 500 640 200 640");
		host.Wait(2);
		Assert.Equal(5.6f, cards.position.x, 3);
		Color want = Get<StageSelect>("Main Camera").stageMaterials[2].color;
		Color got = Get<Renderer>("stageBackground").material.color;
		// The background fades toward stage 3's material (index 2), so the colours are compared
		// within a small tolerance.
		Assert.True(Mathf.Abs(want.r - got.r) + Mathf.Abs(want.g - got.g) + Mathf.Abs(want.b - got.b) < 0.02f);
		host.Run("key Escape");
		host.Wait(1.2f);
		Assert.Equal("[load] titleScreen", LastLoad);
	}

	[Fact]
	public void StageSelectCentresNoFurtherThanTheLastUnlocked()
	{
		PlayerPrefs.SetInt("unlockedStage", 2);
		PlayerPrefs.SetInt("lastStagePlayed", 5);
		Load("stageSelect");
		// lastStagePlayed 5 is clamped to the last unlocked stage, 2, and this already holds right
		// after loading.
		Assert.Equal(8.4f, Find("stageSelectButtonCanvas").transform.position.x, 3);
	}

	[Fact]
	public void SwipesStopAtTheFirstAndLastUnlockedStage()
	{
		PlayerPrefs.SetInt("unlockedStage", 2);
		Load("stageSelect");
		host.Wait(3.5f);
		Transform cards = Find("stageSelectButtonCanvas").transform;
		// host.Script runs newline-separated commands; a rightward drag moves back to stage 1 at
		// 11.2.
		host.Script("drag 300 640 600 640\nwait 0.2");
		Assert.Equal(11.2f, cards.position.x, 3);
		// Only one more stage is unlocked, so the second leftward swipe leaves the cards at stage
		// 2.
		host.Script("drag 600 640 300 640\nwait 0.2\ndrag 600 640 300 640\nwait 0.2");
		Assert.Equal(8.4f, cards.position.x, 3);
	}

	[Fact]
	public void TappingTheCentredStageStartsIt()
	{
		Load("stageSelect");
		host.Wait(3.5f);
		host.Run("press 1");
		host.Wait(3);
		Assert.Equal("[load] stage1", LastLoad);
		// Starting a stage records it as the last one played.
		Assert.Equal(1, PlayerPrefs.GetInt("lastStagePlayed"));
	}

	[Fact]
	public void TappingACardNotCentredIsRefused()
	{
		PlayerPrefs.SetInt("unlockedStage", 3);
		Load("stageSelect");
		host.Wait(3.5f);
		host.Run("press 2");
		host.Wait(3);
		// LastLoad is still the Load call's own stage-select line, so the refused tap started
		// nothing and wrote no prefs.
		Assert.Equal("[load] stageSelect", LastLoad);
		Assert.False(PlayerPrefs.HasKey("lastStagePlayed"));
	}

	[Theory]
	[InlineData("continue", 10.5f)]
	[InlineData("restart", 0.5f)]
	public void ASavedCheckpointOffersContinueOrRestart(string button, float y)
	{
		PlayerPrefs.SetInt("unlockedStage", 2);
		PlayerPrefs.SetInt("lastStagePlayed", 2);
		PlayerPrefs.SetInt("stage2checkpoint", 1);
		Load("stageSelect");
		host.Wait(3.5f);
		host.Run("press 2");
		// A saved checkpoint makes the centred card open the continue choice instead of loading at
		// once.
		Assert.True(Get<Canvas>("continueCanvas").enabled);
		host.Run("press " + button);
		host.Wait(3);
		Assert.Equal("[load] stage2", LastLoad);
		// Continue puts the player at the checkpoint height 10.5, while restart puts it at the
		// stage start, 0.5.
		Assert.Equal(y, Player.position.y, 2);
	}

	[Fact]
	public void OptionsSaveEverySettingAndGoBackWithoutTheIntro()
	{
		Load("options");
		host.Script("press bgm 0.3\npress se 0.8\npress ja\npress low\npress unlockAll\npress share\npress achievements\npress back");
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("bgmVolume"));
		// The slider also changes the playing music at once, not only the saved pref.
		Assert.Equal(0.3f, Get<AudioSource>("titleMusic").volume);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("seVolume"));
		Assert.Equal("ja", PlayerPrefs.GetString("language"));
		Assert.Equal("low", PlayerPrefs.GetString("quality"));
		// Choosing low turns the high toggle off.
		Assert.False(Get<Toggle>("high").isOn);
		Assert.Equal(9, PlayerPrefs.GetInt("unlockedStage"));
		// In Japanese the share image carries a -ja suffix, while English uses the unsuffixed
		// file.
		Assert.Contains("Share image: " + Application.persistentDataPath + "/sunken-star-ja.png (exists)", host.lines);
		Assert.Contains("Play Games achievements: none yet", host.lines);
		host.Wait(1.2f);
		Assert.Equal("[load] stageSelect", LastLoad);
		// Going back reaches stage select with its canvas already fully visible, so no intro fade
		// runs.
		Assert.Equal(1, Get<CanvasGroup>("stageSelectCanvas").alpha);
		// After unlockAll, card 9 is interactable.
		Assert.True(Get<Button>("9").interactable);
	}

	[Fact]
	public void DeleteDataWipesThePrefs()
	{
		PlayerPrefs.SetInt("unlockedStage", 5);
		Load("options");
		host.Run("press deleteData");
		Assert.False(PlayerPrefs.HasKey("unlockedStage"));
		// The wipe removes the first-play marker as well as progress.
		Assert.False(PlayerPrefs.HasKey("firstPlay"));
	}

	[Fact]
	public void ShareInEnglishUsesTheDefaultImage()
	{
		PlayerPrefs.SetString("language", "en");
		Load("options");
		host.Run("press share");
		Assert.Contains("Share: Try playing 'sunken star', an underwater action game", host.lines);
		Assert.Contains("Share image: " + Application.persistentDataPath + "/sunken-star.png (exists)", host.lines);
	}

	[Fact]
	public void AchievementsSignInFirstWhenNotSignedIn()
	{
		PlayerPrefs.SetInt("popupLoginShown", 1);
		Load("options");
		Assert.False(Social.localUser.authenticated);
		host.Run("press achievements");
		// Without a signed-in user, sign-in is attempted and logs this line, and the achievements
		// output still follows.
		Assert.Contains("no authenticated", host.lines);
		Assert.Contains("Play Games achievements: none yet", host.lines);
	}

	[Fact]
	public void LanguageSwitchesFromOptionsAndWithQ()
	{
		PlayerPrefs.SetString("language", "en");
		Load("options");
		Text title = Get<Text>("optionsTitle");
		Assert.Equal("Options", title.text);
		host.Run("press ja");
		Assert.Equal("オプション", title.text);
		// Q toggles between the two languages on each press, and the text updates without a
		// reload.
		host.Run("key Q");
		Assert.Equal("Options", title.text);
		host.Run("key Q");
		Assert.Equal("オプション", title.text);
	}

	[Theory]
	[InlineData("ja_JP.UTF-8", "ja", "タップしてスタート")]
	[InlineData("de_DE.UTF-8", "en", "Tap to begin")]
	public void FirstRunPicksTheSystemLanguage(string lang, string language, string tap)
	{
		string saved = Environment.GetEnvironmentVariable("LANG");
		// LANG is restored in finally so later tests see the original environment even if startup
		// throws.
		Environment.SetEnvironmentVariable("LANG", lang);
		try {
			host.Start();
			// One frame is enough for the system language to be saved and applied.
			host.Frames(1);
		} finally {
			Environment.SetEnvironmentVariable("LANG", saved);
		}
		Assert.Equal(language, PlayerPrefs.GetString("language"));
		Assert.Equal(tap, Get<Text>("tapMessage").text);
	}

	[Fact]
	public void CreditsScrollWithMusicThenReturnToStageSelect()
	{
		Load("endingCredits");
		AudioSource music = Camera.main.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("ss_bgm_credits", music.clip.name);
		host.Wait(10);
		Assert.Equal(1.5f, Find("roll").transform.position.y, 1);
		// At 82 s the latest load is still the credits scene itself, and the return to stage
		// select comes within 2 s more.
		host.Wait(72);
		Assert.Equal("[load] endingCredits", LastLoad);
		host.Wait(2);
		Assert.Equal("[load] stageSelect", LastLoad);
	}

	[Theory]
	[InlineData(TextAnchor.UpperLeft, 0f)]
	[InlineData(TextAnchor.MiddleCenter, -55f)]
	[InlineData(TextAnchor.LowerRight, -110f)]
	public void LetterSpacingSpreadsCharactersBySpacingTimesFontSize(TextAnchor alignment, float first)
	{
		Begin();
		Text text = Get<Text>("tapMessage");
		text.text = "Tap to begin";
		text.fontSize = 20;
		text.alignment = alignment;
		text.GetComponent<LetterSpacing>().spacing = 50;
		// Spacing is a percentage of font size: 50 × 20 / 100 = 10 per gap, so the 11 gaps add
		// 110; centre alignment shifts by half (−55) and right alignment by the whole 110.
		Assert.Equal(first, text.vertices[0].position.x, 3);
		// Vertex 44 begins the twelfth character (4 vertices each); the expected value assumes
		// each glyph advances by the font size, 20.
		Assert.Equal(11 * 20 + 110 + first, text.vertices[44].position.x, 3);
	}
}
