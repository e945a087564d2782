using UnityEngine.Advertisements;

/// <summary>
/// The Unity Ads campaign of AdsBehaviour: ready while the ad service has videos for both its placements, and shows
/// the rewarded one when the ad may not be skipped, else the plain one.
/// </summary>
public class UnityAdsCamping : AdsCamping
{
    public override bool IsReady()
    {
        return Advertisement.isSupported && Advertisement.IsReady("video") && Advertisement.IsReady("rewardedVideo");
    }

    public override void ShowAds(bool nonSkipable)
    {
        Advertisement.Show(nonSkipable ? "rewardedVideo" : "video", null);
    }
}
