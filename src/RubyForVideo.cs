/*
 * Every 3 seconds shows or hides a watch-video-for-currency button, which appears only while a
 * reward video is available, the "vc" balance is under 100 and the ad-removal item is not owned.
 * ShowVideo hides the button and passes DoCelebration to the ad call as its reward callback.
 */
using UnityEngine;

public class RubyForVideo : MonoBehaviour
{
    public static RubyForVideo instance;
    public GameObject rubyForVideo;
    public ParticleSystem particle;

    void Awake()
    {
        instance = (instance == null ? this : instance);
    }

    void Start()
    {
        InvokeRepeating("CheckToShowRubyForVideo", .1f, 3);

    }

    void CheckToShowRubyForVideo()
    {
        if (IsVideoAvailable() && IStore.GetBalance("vc") < 100 && !IStore.IsPurchased(".adremove"))
        {
            rubyForVideo.SetActive(true);
        }
        else
        {
            rubyForVideo.SetActive(false);
        }
    }

    bool IsVideoAvailable()
    {
        return AdManager.IsAvailableRewardVideo();
    }

    public void ShowVideo()
    {
        rubyForVideo.SetActive(false);
        // The 25 currency is granted only once the video has been watched to its end.
        AdExpert.instance.ShowVideoAd(VideoType.INCENTIVE_BONUS, DoCelebration);
    }

    public void DoCelebration()
    {
        CurrencyManager.instance.GiveVirtualCurrency(25);
        PlayParticle();
        PlaySound();
    }

    void PlayParticle()
    {
        // Stopping first restarts the effect from its beginning, even while it is still playing.
        particle.Stop();
        particle.Play();
    }

    void PlaySound()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.sound_Celebration);
    }

}
