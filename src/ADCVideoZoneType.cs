/// <summary>
/// What an AdColony zone plays: nothing, a plain video, or a video that rewards the player.
/// </summary>
public enum ADCVideoZoneType {
	None,
	Interstitial,
	V4VC
}
