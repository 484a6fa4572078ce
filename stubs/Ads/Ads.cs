// Stand-in for the ad service: interstitials and reward videos (a video is loaded unless the host
// or a test says otherwise), and the featured ad panel. Each ad shown is printed and kept.
using System.Collections.Generic;
using UnityEngine;

public enum AdType { Interstitial, RewardVideo }

public enum VideoType { INCENTIVE_BONUS, REVIVAL }

public static class AdManager
{
    public static bool VideoLoaded = true;
    public static List<string> Shown = new List<string>();

    public static bool IsAvailableRewardVideo() { return VideoLoaded; }

    public static void Show(AdType adType, VideoType videoType = VideoType.INCENTIVE_BONUS)
    {
        Shown.Add(adType == AdType.RewardVideo ? adType + " " + videoType : adType.ToString());
        Engine.Print("[ad] " + Shown[Shown.Count - 1]);
    }
}

public static class FeaturedAdUi
{
    public static bool isOpen;
    static System.Action closed;

    public static void Show(int adIndex, bool animated, float delay, System.Action onClose)
    {
        isOpen = true;
        closed = onClose;
        Engine.Print("[ad] featured ad " + adIndex);
    }

    public static void Close()
    {
        isOpen = false;
        Engine.Print("[ad] featured ad closed");
        if (closed != null) closed();
    }
}
