using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Decides the ads around a game over: a revival by video, once a game while a video is ready,
/// else an interstitial unless the ads were removed.
/// </summary>
public class AdExpert : MonoBehaviour
{
    public static AdExpert instance;
    public static bool debug = false;
    public static bool alreadyInRevival = false;
    public static bool isVideoAdPending = false;
    /// <summary>
    /// A revival that a game over could not offer, kept for a later one.
    /// </summary>
    public static bool IsPeriodicVideoRevivalPending = false;

    void Awake()
    {
        instance = instance == null ? this : instance;
    }

    void OnEnable()
    {
        Manage.OnGameStart += OnGameStart;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable()
    {
        Manage.OnGameStart -= OnGameStart;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnGameStart()
    {
        alreadyInRevival = false;
    }

    /// <summary>
    /// The gameplay that a revival reloads shows the revival's video once.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (isVideoAdPending && scene.buildIndex == (int)Navigation.LEVEL.GAMEPLAY)
        {
            isVideoAdPending = false;
            ShowVideoAd(VideoType.REVIVAL);
        }
    }

    public bool WillOfferExpertRevival()
    {
        return !alreadyInRevival && AdManager.IsAvailableRewardVideo();
    }

    public void ConvertExpertRevivalToPeriodic()
    {
        IsPeriodicVideoRevivalPending = true;
    }

    /// <summary>
    /// Game over when no other popup took it: the revival popup, whose bar closes it after five
    /// seconds and goes to the menu, else an interstitial and the menu.
    /// </summary>
    public void ShowFullScreenAdIfAppropriate()
    {
        if (WillOfferExpertRevival())
        {
            if (debug)
                Debug.Log("Mines - Revival by Video Offered");
            IsPeriodicVideoRevivalPending = false;
            Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.game_over)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume_game)), Notification.TYPE.REVIVAL_BY_VIDEO);
            return;
        }
        if (!IStore.IsPurchased(StoreAssets.AD_REMOVE))
        {
            AdManager.Show(AdType.Interstitial);
        }
        Navigation.instance.LoadLevel(Navigation.LEVEL.MENU);
    }

    public void ShowVideoAd(VideoType videoType, System.Action watched = null)
    {
        AdManager.Show(AdType.RewardVideo, videoType, watched);
    }
}
