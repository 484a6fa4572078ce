/*
 * Drives one shared modal pop-up and a loading progress bar on a single canvas. OpenPopUp fills in
 * the title and text, picks which buttons and which icon show for the given TYPE, stores it in
 * CURRENT_ACTION and starts a zoom-in; the PAUSE type instead appears at once and stops time.
 * Submit and the no-argument ClosePopUp later read CURRENT_ACTION to choose what runs after the
 * close animation finishes. isClicked blocks repeat Submit presses until that close callback runs,
 * and isOpened tracks whether the pop-up is showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;


public class Notification : MonoBehaviour
{
    public enum TYPE
    {
        ERROR,
        SUCCESS,
        RATE,
        REVIVAL_BY_VIDEO,
        REVIVAL_BY_COIN,
        ERROR_REVIVAL,
        PAUSE,
        FACEBOOK,
        EXIT,
        DOING_GREAT,
    }
    /// <summary>
    /// Static handle to the first instance created; it is set only in Awake.
    /// </summary>
    public static Notification Notify;
    public GameObject canvas;
    /// <summary>
    /// Set by OpenPopUp and read later by Submit and ClosePopUp to decide what follows the close.
    /// </summary>
    public TYPE CURRENT_ACTION;
    public Image NotificationPanel;
    public Text UIPopUpTitle;
    public Text UIPopUpDescription;
    public GameObject UIParentPopUp;
    public GameObject UIRateImage;
    public GameObject UIVideoRevivalImage;
    public GameObject UICoinRevivalImage;
    public GameObject UISuccessImage;
    public GameObject UIErrorImage;
    public GameObject UIWowImage;
    public GameObject UIPAUSEImage;
    public GameObject UIFacebook;
    /// <summary>
    /// Indices 0 and 1 form a two-choice pair and index 2 is a single button; each OpenPopUp case
    /// enables either the pair or index 2. buttonTexts uses the same indices.
    /// </summary>
    public GameObject[] buttons;
    public Text[] buttonTexts;
    public GameObject UIParentProgressBar;
    public GameObject UIProgressBarLoading;
    public Text UIProgressBarLoadingText;
    public Image UIProgressBarPanel;

    /// <summary>
    /// Guards Submit against repeated presses. Only the close callbacks reset it, so a second press
    /// is ignored until the close animation has ended.
    /// </summary>
    private bool isClicked = false;
    /// <summary>
    /// True from OpenPopUp until ClosingPopUp finishes; ClosingPopUp plays its enlarge step only
    /// while it is true.
    /// </summary>
    public bool isOpened = false;

    private void Awake()
    {
        // Only the first instance becomes Notify; later ones do not replace it.
        if (Notify == null) 
        {
            Notify = this;
        }
    }

    /// <summary>
    /// Passes the result of ShowingProgressBar through to the caller's callback, which receives
    /// true after the two 0.2-second waits.
    /// </summary>
    public void ShowProgressBar(Action<bool> isShowing)
    {
        StartCoroutine(ShowingProgressBar(delegate(bool isShown)
            {
                isShowing(isShown);
            }
        ));
    }

    public void HideProgressBar()
    {
        StartCoroutine(HidingProgressBar());
    }

    /// <summary>
    /// The canvas, fade and text are set before the switch, so a TYPE value outside the ten named
    /// members still shows the canvas with its text but changes no buttons or icons and plays no
    /// zoom.
    /// </summary>
    public void OpenPopUp(string title, string description, TYPE T)
    {
        // Set first so that ClosingPopUp plays its enlarge step for this pop-up.
        isOpened = true;
        canvas.SetActive(true);
        StartCoroutine(Actions.FadeTo(NotificationPanel, 0.98f, 0.2f));
        UIPopUpTitle.text = title;
        UIPopUpDescription.text = description;
        // Every case writes all three buttons and all eight icon objects and enables only one
        // icon, so an icon left on by an earlier pop-up is cleared.
        switch (T)
        {
            case TYPE.SUCCESS:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.SUCCESS;
                UISuccessImage.SetActive(true);
                UIVideoRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIFacebook.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            case TYPE.ERROR:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.ERROR;
                UISuccessImage.SetActive(false);
                UIVideoRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(true);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            // Same layout as ERROR, but both ClosePopUp and Submit load the menu level after
            // closing.
            case TYPE.ERROR_REVIVAL:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.ERROR_REVIVAL;
                UISuccessImage.SetActive(false);
                UIVideoRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(true);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            case TYPE.REVIVAL_BY_VIDEO:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.REVIVAL_BY_VIDEO;
                UISuccessImage.SetActive(false);
                UIVideoRevivalImage.SetActive(true);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            case TYPE.REVIVAL_BY_COIN:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.REVIVAL_BY_COIN;
                UISuccessImage.SetActive(false);
                UIVideoRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(true);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            case TYPE.RATE:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.RATE;
                UISuccessImage.SetActive(false);
                UIVideoRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(true);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            case TYPE.PAUSE:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                CURRENT_ACTION = TYPE.PAUSE;
                UISuccessImage.SetActive(false);
                UIVideoRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(true);
                UIFacebook.SetActive(false);
                UIWowImage.SetActive(false);
                // Scale is set directly because this case skips the zoom animation.
                UIPAUSEImage.transform.localScale = PV.VECTOR_1;
                // Called directly rather than as a coroutine. It shows the pop-up at full size
                // with no waits and then stops time; a WaitForSeconds-based zoom would not resume
                // once the time scale is 0.
                ShowingPopUPPause();
                break;
            case TYPE.FACEBOOK:
                buttons[0].SetActive(false);
                buttons[1].SetActive(false);
                buttons[2].SetActive(true);
                buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                CURRENT_ACTION = TYPE.FACEBOOK;
                UISuccessImage.SetActive(false);
                UIVideoRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(true);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            // Reuses the error icon with a yes/no pair.
            case TYPE.EXIT:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.EXIT;
                UISuccessImage.SetActive(false);
                UIVideoRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(true);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);
                UIWowImage.SetActive(false);
                StartCoroutine(ShowingPopUp());
                break;
            case TYPE.DOING_GREAT:
                buttons[0].SetActive(true);
                buttons[1].SetActive(true);
                buttons[2].SetActive(false);
                buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.share));
                buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                CURRENT_ACTION = TYPE.DOING_GREAT;
                UISuccessImage.SetActive(false);
                UIVideoRevivalImage.SetActive(false);
                UICoinRevivalImage.SetActive(false);
                UIErrorImage.SetActive(false);
                UIRateImage.SetActive(false);
                UIPAUSEImage.SetActive(false);
                UIFacebook.SetActive(false);
                UIWowImage.SetActive(true);
                StartCoroutine(ShowingPopUp());
                break;
            default:
                break;
        }
    }

    public void ClosePopUp()
    {
        // ClosingPopUp waits on WaitForSeconds, which advances only with scaled time. With the
        // time scale left at 0 its callback would never run, so Manage.instance.Resume is called
        // first.
        if (Time.timeScale == 0)
        {
            Manage.instance.Resume();
        }
        // CURRENT_ACTION is read when the callback runs, not when ClosePopUp is called, so a
        // pop-up opened before the close finishes changes which branch runs. Revival types go to
        // the menu; PAUSE records isRevived in PlayerPrefs and puts the global flags back into
        // gameplay.
        StartCoroutine(ClosingPopUp(delegate (bool isClosed) {
            GlobalData.isInPause = false;
            isClicked = false;
            if(CURRENT_ACTION == TYPE.REVIVAL_BY_VIDEO || CURRENT_ACTION == TYPE.REVIVAL_BY_COIN || CURRENT_ACTION == TYPE.ERROR_REVIVAL)
                Navigation.instance.LoadLevel(Navigation.LEVEL.MENU);
            if(CURRENT_ACTION == TYPE.PAUSE)
            {
                PlayerPrefs.SetInt("isRevived", 1);
                GlobalData.isGameOver = false;
                GlobalData.isInGamePlay = true;
            }
        }));
    }

    /// <summary>
    /// Overload used by Submit. It only plays the close animation and then calls done; it neither
    /// calls Resume nor applies the per-type follow-up of the other overload.
    /// </summary>
    public void ClosePopUp(Action<bool> done)
    {
        StartCoroutine(ClosingPopUp(delegate(bool isClosed) 
            {
                done(isClosed);
            }
        ));
    }

    /// <summary>
    /// Runs the follow-up for CURRENT_ACTION inside the close callback, so loading a level, rating,
    /// sharing or quitting happens only once the pop-up is gone.
    /// </summary>
    public void Submit()
    {
        if (!isClicked)
        {
            // Only the close callbacks clear this flag. A CURRENT_ACTION without a case below
            // leaves it true, which blocks later Submit calls until the no-argument ClosePopUp
            // resets it.
            isClicked = true;
            switch (CURRENT_ACTION)
            {
                case TYPE.SUCCESS:
                    ClosePopUp(delegate(bool isClosed) {
                        isClicked = false;
                    });
                    break;
                case TYPE.ERROR:
                    ClosePopUp(delegate(bool isClosed) {
                        isClicked = false;
                    });
                    break;
                case TYPE.ERROR_REVIVAL:
                    ClosePopUp(delegate(bool isClosed) {
                        isClicked = false;
                        Navigation.instance.LoadLevel(Navigation.LEVEL.MENU);
                    });
                    break;
                case TYPE.RATE:
                    ClosePopUp(delegate(bool isClosed)
                    {
                        // ClosingPopUp already cleared RateApp.isNeedToShow when the close began;
                        // it is cleared again here, after Rate runs.
                        RateApp.Rate();
                        isClicked = false;
                        RateApp.isNeedToShow = false;
                    });
                    break;
                case TYPE.REVIVAL_BY_VIDEO:
                    ClosePopUp(delegate(bool isClosed) {
                        com.ralvetro.services.Analytics.AnalyticsService.Report("Expert_Revival_Took_By_Video");
                        Manage.instance.RevivalByVideo();
                        isClicked = false;
                    });
                    break;
                case TYPE.PAUSE:
                    // Resume is called before the close starts because ClosingPopUp's
                    // WaitForSeconds steps do not advance while time is stopped.
                    Manage.instance.Resume();
                    ClosePopUp(delegate(bool isClosed)
                    {
                        GlobalData.isInPause = false;
                        isClicked = false;
                    });
                    break;
                case TYPE.FACEBOOK:
                    ClosePopUp(delegate(bool isClosed) {
                        isClicked = false;
                    });
                    break;
                case TYPE.EXIT:
                    ClosePopUp(delegate(bool isClosed)
                    {
                        isClicked = false;
                        Application.Quit();
                    });
                    break;
                case TYPE.DOING_GREAT:
                    ClosePopUp(delegate (bool isClosed)
                    {
                        isClicked = false;
                        FBActionHandler.Instance.ShareScoreOnFB(ScoreManager.score);
                    });
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the pop-up instantly at full scale with no yields, then stops time. It relies on the
    /// PAUSE case having set the buttons and icons beforehand.
    /// </summary>
    private void ShowingPopUPPause()
    {
        
        canvas.SetActive(true);
        NotificationPanel.color = Colors.Alpha(NotificationPanel.color, 220);
        UIParentPopUp.transform.localScale = PV.VECTOR_1;
        UIProgressBarPanel.color = new Color(UIProgressBarPanel.color.r, UIProgressBarPanel.color.g, UIProgressBarPanel.color.b, 1);
        // Because of this, both ClosePopUp and Submit's PAUSE case call Manage.instance.Resume
        // before closing.
        Time.timeScale = 0f;

    }

    /// <summary>
    /// Fades in the backdrop, pops the loader to 1.3x and back to 1x across two 0.2-second waits,
    /// then starts the text fade. It reports true without waiting for that fade to finish.
    /// </summary>
    IEnumerator ShowingProgressBar(Action<bool> isShown)
    {
        canvas.SetActive(true);
        StartCoroutine(Actions.FadeTo(NotificationPanel, 0.9f, 0.2f));
        UIParentProgressBar.SetActive(true);
        StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, PV.VECTOR_1_P3, 0.2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, PV.VECTOR_1, 0.2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(Actions.FadeTo(UIProgressBarLoadingText, 1.2f, 0.2f));
        isShown(true);
    }

    /// <summary>
    /// Reverse of ShowingProgressBar: it pops the loader to 1.3x, then shrinks it to zero while
    /// fading the text and panel. The bar is deactivated only after a second 0.2-second wait, so
    /// the shrink can finish first. The canvas itself stays active.
    /// </summary>
    IEnumerator HidingProgressBar()
    {

        StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, PV.VECTOR_1_P3, 0.2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(Actions.ZoomTo(UIProgressBarLoading, PV.VECTOR_0, 0.2f));
        StartCoroutine(Actions.FadeTo(UIProgressBarLoadingText, -0.1f, 0.2f));
        StartCoroutine(Actions.FadeTo(UIProgressBarPanel, -0.1f, 0.2f));
        yield return PV.WAIT_FOR_P2;
        UIParentProgressBar.SetActive(false);
    }

    /// <summary>
    /// Pop-in effect: enlarge to 1.3x, wait 0.2 seconds, then settle back to 1x.
    /// </summary>
    IEnumerator ShowingPopUp()
    {
        // A coroutine runs synchronously up to its first yield, so this assignment happens inside
        // the OpenPopUp call, after the fade on the same panel has started.
        NotificationPanel.color = Color.black;
        StartCoroutine(Actions.ZoomTo(UIParentPopUp, PV.VECTOR_1_P3, 0.2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(Actions.ZoomTo(UIParentPopUp, PV.VECTOR_1, 0.2f));
    }

    /// <summary>
    /// Shared close sequence for both ClosePopUp overloads. The callback runs only after two
    /// 0.2-second waits, once the canvas is already inactive.
    /// </summary>
    IEnumerator ClosingPopUp(Action<bool> isClosed)
    {
        RateApp.isNeedToShow = false;
        // When isOpened is false the 1.3x step is skipped; the wait, shrink, fade and deactivation
        // still run.
        if (isOpened)
        {
            StartCoroutine(Actions.ZoomTo(UIParentPopUp, PV.VECTOR_1_P3, 0.2f));
        }
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(Actions.ZoomTo(UIParentPopUp, PV.VECTOR_0, 0.2f));
        StartCoroutine(Actions.FadeTo(NotificationPanel, -0.1f, 0.2f));
        yield return PV.WAIT_FOR_P2;
        // Cleared before the callback runs. A callback that opens a new pop-up therefore sets it
        // true and reactivates the canvas without being overwritten afterwards.
        isOpened = false;
        canvas.SetActive(false);
        isClosed(true);
        yield return null;
    }
}
