/// <summary>
/// Kinds of ads, with None as the zero default value.
/// </summary>
public enum AdsType
{
	None = 0,
	Interstitial = 1,
	Video = 2,
	RewardedVideo = 3,
	MoreApps = 4
}
