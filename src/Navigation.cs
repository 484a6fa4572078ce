/*
 * Handles scene changes and the Escape key. LoadLevel fades in an opaque loading panel and loads
 * the scene after a delay, ignoring further requests until sceneLoaded clears the click guard and
 * starts the fade back out. Escape closes the topmost known overlay first, and otherwise pauses
 * gameplay or goes back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Navigation : MonoBehaviour {

	#region Variable Declaration...
    public static Navigation instance;
    /// <summary>
    /// Values are cast to int and used as scene build indices, so their order must match the scenes
    /// in the build settings.
    /// </summary>
    public enum LEVEL {
        MENU,
        GAMEPLAY,
        STATS,
        MOREGAMES,
        FORTUNEWHEEL,
        LANGUAGE,
        PURCHASE,
        TUTORIAL
    }
    [SerializeField]
    Image loadingPanel;

    bool isClicked = false;

    int fadeDir = -1;
    float fadeSpeed = 5f;
    /// <summary>
    /// Starts opaque, so the first scene fades in from the loading panel.
    /// </summary>
    float alpha = 1f;
    #endregion...

    #region Custom Method...

    void OnEnable() {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }
    void OnDisable() {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
    void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        isClicked = false;
        BeginFade(-1);
    }

    #endregion...

    #region Standard Method...

    void Awake() {
        instance = instance == null ? this : instance;
    }

    void Update() {
        // At fadeSpeed 5 a full change of alpha from 0 to 1 or back takes 0.2 seconds.
        alpha += (fadeDir * fadeSpeed * Time.deltaTime);
        alpha = Mathf.Clamp01(alpha);
        loadingPanel.color = new Color(loadingPanel.color.r, loadingPanel.color.g, loadingPanel.color.b, alpha);
        
        // Overlays are checked in this order and one is closed per key press; when timeScale is
        // not 1 nothing else happens.
        if(Input.GetKeyUp(KeyCode.Escape)) {
            if(com.ralvetro.services.PushNotificationService.PushNotification.Instance != null && com.ralvetro.services.PushNotificationService.PushNotification.isNotificationPopUpOpen) {
                com.ralvetro.services.PushNotificationService.PushNotification.Instance.HideNotification();
                return;
            } else if(FeaturedAdUi.isOpen) {
                FeaturedAdUi.Close();
                return;
            } else if(MoreMenuSlider.instance != null && MoreMenuSlider.isMoreMenuOpen) {
                MoreMenuSlider.instance.HideMoreMenu();
                return;
            } else if(Notification.Notify.isOpened) {
                Notification.Notify.ClosePopUp();
                return;
            } else if(Time.timeScale == 1) {
                if(GlobalData.isInGamePlay) {
                    Manage.instance.Pause();
                } else {
                    Back();
                }
            }
        }
    }

    public void Back() {
        // Back on the menu asks to exit instead of navigating.
        if(Application.loadedLevel == (int)LEVEL.MENU) {
            AppExit();
        } else {
            GlobalData.isInGameOver = false;
            LoadLevel(Navigation.LEVEL.MENU);
        }
    }
    
    private void AppExit() {
        Notification.Notify.HideProgressBar();
        Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName<string>(() => Messages.exit)), Localize.Instance.GetTextValue(Localize.GetMemberName<string>(() => Messages.quit_game)), Notification.TYPE.EXIT);
    }
    
    public void LoadLevel(LEVEL levelNo) {
        // The guard stays set until the next sceneLoaded, so a second tap during the fade is
        // ignored.
        if(isClicked == true) { return; }
        isClicked = true;
        StartCoroutine(Load((int)levelNo));
    }

    public void LoadLevel(string levelName) {
        if(isClicked == true) { return; }
        isClicked = true;
        StartCoroutine(Load(levelName));
    }

    IEnumerator Load(int levelNo) {

        // BeginFade returns fadeSpeed, so the wait is 5 * 0.06 = 0.3 seconds, longer than the 0.2
        // seconds the panel needs to become opaque.
        yield return new WaitForSeconds(BeginFade(1) * 0.06f);
        SceneManager.LoadScene(levelNo);
    }

    IEnumerator Load(string levelName) {

        yield return new WaitForSeconds(BeginFade(1) * 0.06f);
        SceneManager.LoadScene(levelName);
    }

    /// <summary>
    /// Only sets the direction; the loaders use the returned speed to size their wait.
    /// </summary>
    float BeginFade(int direction) {
        fadeDir = direction;
        return (fadeSpeed);
    }

    void OnApplicationPause() {
        if(GlobalData.isInGamePlay) {
            Manage.instance.Pause();
        }
    }
    public void FadeInOut() {
        StartCoroutine(FadingInOut());
    }
    IEnumerator FadingInOut() {
        // Fades to opaque, holds until 0.3 seconds, then fades back out over the next 0.3 seconds.
        fadeDir = 1;
        yield return new WaitForSeconds(0.3f);
        fadeDir = -1;
        yield return new WaitForSeconds(0.3f);
    }
    #endregion...	    
}
