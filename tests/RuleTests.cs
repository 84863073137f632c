/*
 * Checks two pure rules with no scene play: VolumeController.VolumeForClip picks a saved volume
 * from the clip-name prefix, and HSBColor converts colours to and from hue, saturation and
 * brightness, passing alpha through.
 */
using UnityEngine;
using Xunit;

/// <summary>The game's pure rules: volume by clip name and the HSB colour conversions.</summary>
public class RuleTests : GameTest
{
	[Theory]
	[InlineData("ss_bgm_stage", 0.3f)]
	[InlineData("ss_se_pop", 0.7f)]
	[InlineData("ss_me_clear", 0.7f)]
	[InlineData("voice", 0f)]
	[InlineData(null, 0f)]
	public void VolumeForClipFollowsTheClipNamePrefix(string clip, float volume)
	{
		// The two volumes differ, so each case shows which pref was used.
		PlayerPrefs.SetFloat("bgmVolume", 0.3f);
		PlayerPrefs.SetFloat("seVolume", 0.7f);
		AudioSource source = new GameObject("source").AddComponent<AudioSource>();
		source.clip = clip == null ? null : new AudioClip(clip, 1);
		// The bgm prefix uses bgmVolume, the se and me prefixes both use seVolume, and any other
		// name or no clip gives 0.
		Assert.Equal(volume, VolumeController.VolumeForClip(source));
	}

	[Theory]
	[InlineData(1f, 0.5f, 0f, 30f, 1f, 1f)]
	[InlineData(0.5f, 1f, 0f, 90f, 1f, 1f)]
	[InlineData(0f, 1f, 0.5f, 150f, 1f, 1f)]
	[InlineData(0f, 0.5f, 1f, 210f, 1f, 1f)]
	[InlineData(0.5f, 0f, 1f, 270f, 1f, 1f)]
	[InlineData(1f, 0f, 0.5f, 330f, 1f, 1f)]
	[InlineData(0.4f, 0.4f, 0.4f, 0f, 0f, 0.4f)]
	[InlineData(0f, 0f, 0f, 0f, 0f, 0f)]
	public void HSBColorConvertsBothWays(float r, float g, float b, float hue, float saturation, float brightness)
	{
		// Alpha 0.5 shows that alpha is carried unchanged both ways.
		Color color = new Color(r, g, b, 0.5f);
		HSBColor hsb = HSBColor.FromColor(color);
		Assert.Equal(hue / 360f, hsb.h, 4);
		Assert.Equal(saturation, hsb.s, 4);
		Assert.Equal(brightness, hsb.b, 4);
		Assert.Equal(0.5f, hsb.a);
		Color back = hsb.ToColor();
		Assert.Equal(r, back.r, 4);
		Assert.Equal(g, back.g, 4);
		Assert.Equal(b, back.b, 4);
		Assert.Equal(0.5f, back.a);
	}
}
