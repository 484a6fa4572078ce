/*
 * Holds the game's audio sources and a global mute saved in PlayerPrefs, applied through
 * AudioListener.volume at Start and on each toggle.
 */
using UnityEngine;
using System;

public class SoundManager : MonoBehaviour {
    #region Variable Declaration...
    public static SoundManager instance;
    public AudioSource sound_Button, sound_CollisionWithCircle, sound_MineBlast, sound_Celebration, sound_RubyGet, sound_ShieldGet, sound_ShieldBlast, sound_HighScore, sound_NotEnoughRuby, sound_spin_running, sound_spin_stop, sound_spin_youWin, sound_spin_tick; 
    public static Action OnSoundToggled = delegate { };
    /// <summary>
    /// A stored 0 means sound on and 1 means muted; a missing key reads as 0, so sound starts on.
    /// </summary>
    public const string SOUND_KEY = "soundKey"; 
    #endregion...

    #region Standard Method...
    void Awake() {
        instance = instance == null ? this : instance;
    }
    void Start() { CheckSound(); }
    #endregion...

    #region Custom Methods...
    private void CheckSound() {
        int sound = PlayerPrefs.GetInt(SOUND_KEY);
        if(sound == 0)
            AudioListener.volume = 1f;
        else
            AudioListener.volume = 0f;
    }

    /// <summary>
    /// Flips the saved value and the volume together, then raises OnSoundToggled once the new
    /// volume is in place.
    /// </summary>
    public void ToggleSound() {
        int sound = PlayerPrefs.GetInt(SOUND_KEY);
        if(sound == 0) {
            PlayerPrefs.SetInt(SOUND_KEY, 1);
            AudioListener.volume = 0f;
        } else {
            PlayerPrefs.SetInt(SOUND_KEY, 0);
            AudioListener.volume = 1f;
        }
        OnSoundToggled();
    }

    /// <summary>
    /// Both helpers call straight through on the given source and do not check it for null.
    /// </summary>
    public void PlaySound(AudioSource audioSource) {
        audioSource.Play();
    }

    public void StopSound(AudioSource audioSource) {
        audioSource.Stop();
    }

    #endregion...
}
