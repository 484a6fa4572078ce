/*
 * Keeps the Facebook friend list UI in step with login state across scene loads. The static
 * isLoggedIn flag outlives scenes, so loading the Menu scene again after a login reruns the
 * delayed setup. Login, logout and failed-login events refresh the friend list and update the
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FacebookUIManager : MonoBehaviour {

    #region Variable Declaration...
    public static bool isLoggedIn = false;
    #endregion...

    #region Standard Method...
    void Start() {
        CheckToSetFBUI();
        // The setup runs 0.04 seconds after Start, not inside it, and returns early when Facebook
        // is not logged in.
        Invoke("DoInitWorks", 0.04f);
    }

    void OnEnable() {
        SceneManager.sceneLoaded += OnSceneLoaded;
        FBActionHandler.fbEventHandler += FBEventReceived;
    }
    
    void OnDisable() {
        FBActionHandler.fbEventHandler -= FBEventReceived;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
    
    void OnSceneLoaded(Scene scene, LoadSceneMode mode) {
        CheckToSetFBUI();
        // Either login flag is enough to schedule the setup again, but the setup itself returns
        // unless FacebookManager reports a login.
        if(FacebookManager.Instance.IsLoggedIn || isLoggedIn) {
            if(Application.loadedLevelName == "Menu") {
                Invoke("DoInitWorks", 0.04f);
            }
        }
    }

    void DoInitWorks() {
        // Without a login there is nothing to load, and the user stays logged out.
        if(!FacebookManager.Instance.IsLoggedIn) {
            return;
        }
        FacebookManager.Instance.FetchUserID();
        FBActionHandler.Instance.GetRequests();
        FBActionHandler.Instance.LoadScore();
        FBActionHandler.Instance.RepositionFriendList();
        FBActionHandler.Instance.UpdateScoreLocalization();
        FBActionHandler.Instance.ShowFriendListUI(true);
        // Later scene loads treat the user as logged in.
        isLoggedIn = true;
    }
    
    void FBEventReceived(FB_EVENTS events) {
        switch(events) {
            case FB_EVENTS.LOGIN_SUCCESS:
                // CheckToSetFBUI reads FBActionHandler's own login state, not isLoggedIn, so
                // calling it before the flag changes does not alter what it shows.
                CheckToSetFBUI();
                isLoggedIn = true;
                break;
            case FB_EVENTS.LOGOUT:
                CheckToSetFBUI();
                isLoggedIn = false;
                break;
            case FB_EVENTS.LOGIN_FAILED:
                CheckToSetFBUI();
                isLoggedIn = false;
                break;
        }
    }
    /// <summary>
    /// Shows the friend list only on the Menu scene while FBActionHandler reports a login, hides it
    /// on any other scene, and does nothing if no handler instance exists.
    /// </summary>
    void CheckToSetFBUI() {
        if(FBActionHandler.Instance != null) {
            if(Application.loadedLevelName == "Menu") {
                if(FBActionHandler.Instance.IsLoggedIn) {
                    FBActionHandler.Instance.ShowFriendListUI(true);
                } else {
                    FBActionHandler.Instance.ShowFriendListUI(false);
                }
            } else {
                FBActionHandler.Instance.ShowFriendListUI(false);
            }
        }
    }
    #endregion...

}
