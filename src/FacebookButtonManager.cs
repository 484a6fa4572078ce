/*
 * Toggles the Facebook login button. Start sets it from the two login flags and login events flip
 * it, while a poll every 0.1 seconds, started in Start and stopped in OnDisable, shows the button
 * whenever the friend list object is inactive in the hierarchy and hides it while the list is
 * active.
 */
using UnityEngine;

public class FacebookButtonManager : MonoBehaviour {

    #region Variable Declaration...
    public static FacebookButtonManager instance;
    [SerializeField]
    GameObject fbButton;
    #endregion...

    #region Standard Method...
    void Awake() {
        // Keeps the first instance; a later copy leaves the field unchanged and is not destroyed.
        instance = instance == null ? this : instance;
    }

    void Start() {
        CheckToSetButtons();
        CheckToHideFBButton();
        InvokeRepeating("CheckToHideFBButton", 0.1f, 0.1f);
    }

    void CheckToHideFBButton() {
        if(FBActionHandler.Instance.friendList.activeInHierarchy) {
            SetFacebookButton(false);
        } else {
            SetFacebookButton(true);
        }
    }

    void CheckToSetButtons() {
        if(FacebookUIManager.isLoggedIn || FacebookManager.Instance.IsLoggedIn) {
            SetFacebookButton(false);
        } else {
            SetFacebookButton(true);
        }
    }

    void OnEnable() {
        FBActionHandler.fbEventHandler += FBEventReceived; 
    }

    void OnDisable() {
        FBActionHandler.fbEventHandler -= FBEventReceived;
        CancelInvoke();
    }

    void FBEventReceived(FB_EVENTS events) {
        switch(events) {
            case FB_EVENTS.LOGIN_SUCCESS:
                SetFacebookButton(false);
                break;
            case FB_EVENTS.LOGOUT:
                SetFacebookButton(true);
                break;
            case FB_EVENTS.LOGIN_FAILED:
                SetFacebookButton(true);
                break;
            default: break;
        }
    }
    #endregion...

    #region Custom Method...
    public void SetFacebookButton(bool value) {
        // Acts on the stored instance's button, which need not be this object's.
        instance.fbButton.SetActive(value);
    }
    #endregion...

}
