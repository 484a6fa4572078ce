// Stand-in for the ad service: interstitials and reward videos (a video is loaded and watched to its
// end unless the host or a test says otherwise), and the featured ad panel. Each ad shown is printed
// and kept.
using System.Collections.Generic;
using UnityEngine;

public enum AdType { Interstitial, RewardVideo }

public enum VideoType { INCENTIVE_BONUS, REVIVAL }

public static class AdManager
{
    public static bool VideoLoaded = true;
    /// <summary>Whether the person closes a reward video before its end.</summary>
    public static bool VideoSkipped;
    public static List<string> Shown = new List<string>();

    public static bool IsAvailableRewardVideo() { return VideoLoaded; }

    /// <summary>Calls watched once a loaded reward video has been watched to its end.</summary>
    public static void Show(AdType adType, VideoType videoType = VideoType.INCENTIVE_BONUS, System.Action watched = null)
    {
        Shown.Add(adType == AdType.RewardVideo ? adType + " " + videoType : adType.ToString());
        Engine.Print("[ad] " + Shown[Shown.Count - 1]);
        if (adType == AdType.RewardVideo && VideoLoaded && !VideoSkipped && watched != null) watched();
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
