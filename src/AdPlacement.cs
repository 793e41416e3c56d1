/// <summary>
/// String constants for ad placements; the IntrusiveAd and FreeRoll values differ from their member
/// names.
/// </summary>
public static class AdPlacement
{
    public const string ReRollRewards = "reRollRewards";
    public const string OutOfBoltsHelper = "outOfBoltsHelper";
    public const string OutOfLivesHelper = "outOfLivesHelper";
    public const string IntrusiveAd = "video";
    public const string FreeRoll = "rewardedVideo";
}
