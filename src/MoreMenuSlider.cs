/*
 * Slides a menu panel in from off-screen left while fading in a dark overlay behind it, and slides
 * it out again with the reverse fade. Show and Hide each start a 0.2-second move and a 0.2-second
 * fade as separate coroutines, and isBusy ignores further taps until the move ends. The static
 * isMoreMenuOpen turns true as soon as showing begins and turns false only when the fade-out ends.
 * The class also hides a page-like button for good once it has been tapped, and plays a
 * celebration effect on request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MoreMenuSlider : MonoBehaviour {

    // Singleton.
    public static MoreMenuSlider instance = null;

    // For background dim.
    public static bool isMoreMenuOpen;

    // Buttons.
    public RectTransform moreMenuHolder;
    public GameObject blackLayerGO;
    public Image blackLayerImage;
    public GameObject facebookLikeGO;
    const string KEY_FB_LIKE = "keyFbLike";
    const string FACEBOOK_PAGE_LINK = "https://link.example/facebook";

    // For celebration
    public ParticleSystem celebrationPS;

    /// <summary>
    /// -1000 on x puts the panel far to the left of its anchor, off-screen.
    /// </summary>
    Vector3 hiddenPos = new Vector3(-1000,0,0);
    Vector3 visiblePos = new Vector3(0,0,0);

    bool isBusy;

    // ================================================================================
    void Awake () {
        instance = instance == null ? this : instance;
    }

	void Start () {
	
        blackLayerGO.SetActive(false);

        // default
        isMoreMenuOpen = false;

        CheckToHideFBLikeButton();

        // Used to sync both slider to move simultaneously.
        isBusy = false;
	}

    public void ShowMoreMenu() {
        if(isBusy) {
            return;
        }
        isBusy = true;

        isMoreMenuOpen = true;

        blackLayerGO.SetActive(true);

        Color startColor = blackLayerImage.color;
        // Only the alpha changes; because the fade starts from the current color, it begins from
        // wherever the overlay is now.
        Color endColor = new Color(blackLayerImage.color.r, blackLayerImage.color.g, blackLayerImage.color.b, 0.8f);
        StartCoroutine(FadeIn(startColor, endColor));

        StartCoroutine(MoveTo(hiddenPos,visiblePos,0.2f,()=>{
            isBusy = false;
        }));
    }

    public void HideMoreMenu() {
        if(isBusy) {
            return;
        }
        isBusy = true;


        Color startColor = blackLayerImage.color;
        Color endColor = new Color(blackLayerImage.color.r, blackLayerImage.color.g, blackLayerImage.color.b, 0.0f);
        StartCoroutine(FadeOut(startColor, endColor));

        StartCoroutine(MoveTo(visiblePos, hiddenPos, 0.2f, () => {
            isBusy = false;
        }));
    }

    IEnumerator MoveTo(Vector3 from, Vector3 to, float time=0.2f, System.Action callback=null) {
        float t = 0.0f;
        
        while(t <= time) {
            // Progress p runs from 0 toward 1; for example, after 0.1 seconds of a 0.2-second move
            // the panel is halfway.
            float p = t / time;
            moreMenuHolder.anchoredPosition = Vector3.Lerp(from, to, p);

            yield return null;
            t += Time.deltaTime;
        }

        // The loop usually ends before p reaches exactly 1, so the end position is set here, and
        // the callback then clears isBusy.
        moreMenuHolder.anchoredPosition = to;

        if(callback != null) {
            callback();
        }
    }

    IEnumerator FadeIn(Color startColor, Color endColor) {
        float time = 0.2f;
        float t = 0.0f;

        while(t<=time) {
            float percentage = t/time;
            blackLayerImage.color = Color.Lerp(startColor,endColor,percentage);

            yield return null;
            t += Time.deltaTime;
        }
    }

    IEnumerator FadeOut(Color startColor, Color endColor) {
        float time = 0.2f;
        float t = 0.0f;

        while(t<=time) {
            float percentage = t/time;
            blackLayerImage.color = Color.Lerp(startColor,endColor,percentage);

            yield return null;
            t += Time.deltaTime;
        }

        // The overlay is deactivated and the open flag cleared only after the whole fade has run.
        blackLayerGO.SetActive(false);

        isMoreMenuOpen = false;
    }

    void CheckToHideFBLikeButton() {
        // The key is set by FacebookLike, so after one tap the button stays hidden on later
        // starts.
        if(PlayerPrefs.HasKey(KEY_FB_LIKE)) {
            facebookLikeGO.SetActive(false);
        } else {
            facebookLikeGO.SetActive(true);
        }
    }

    public void FacebookLike() {
        Application.OpenURL(FACEBOOK_PAGE_LINK);
        PlayerPrefs.SetInt(KEY_FB_LIKE, 1);
        facebookLikeGO.SetActive(false);
    }

    public void DoCelebration() {
        // Stop then Play starts the effect over even if it is still running.
        celebrationPS.Stop();
        celebrationPS.Play();

        SoundManager.instance.PlaySound(SoundManager.instance.sound_Celebration);
    }
}
