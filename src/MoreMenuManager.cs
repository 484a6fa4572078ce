/*
 * Drives a pop-up menu. Showing it fades a background image's alpha up to 1 and scales each entry
 * of moreItems from zero to full size, one after another. Hiding reverses both, and the entries
 * shrink from last to first. The public show and hide methods only start coroutines. isClickable
 * is shared by those methods and the zoom coroutines, so a new show or hide is ignored while
 * entries are still being launched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoreMenuManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the first instance that wakes, and later instances leave it unchanged.
    /// </summary>
    public static MoreMenuManager instance;

    public GameObject background;
    public Image moreItemBg;
    public GameObject moreMenuItemShowButton;
    public GameObject moreMenuItemHideButton;
    public GameObject moreItem;
    public GameObject[] moreItems;
    /// <summary>
    /// This is false while ZoomIn or ZoomOut is launching entries, and show and hide return early
    /// until it is true again.
    /// </summary>
    bool isClickable = true;


    void Awake()
    {
        instance = instance == null ? this : instance;
    }


    void Start()
    {
        background.SetActive(false);
        moreItem.SetActive(false);
        moreMenuItemHideButton.SetActive(false);

        for(int i = 0; i < moreItems.Length; i++)
        {
            moreItems[i].GetComponent<RectTransform>().localScale = Vector3.zero;
            moreItems[i].SetActive(false);
        }
    }


    public void MoreMenuItemsShow()
    {
        if (!isClickable)
            return;

        // Only alpha changes, and RGB are taken from the current colour, which is also where the
        // fade starts.
        Color startColor = moreItemBg.color;
        Color endColor = new Color(moreItemBg.color.r, moreItemBg.color.g, moreItemBg.color.b, 1);

        background.SetActive(true);
        moreMenuItemShowButton.SetActive(false);
        moreMenuItemHideButton.SetActive(true);

        StartCoroutine(FadeIn(startColor, endColor));
        StartCoroutine(ZoomIn());
    }


    public void MoreMenuItemsHide()
    {
        if (!isClickable)
            return;

        Color startColor = moreItemBg.color;
        Color endColor = new Color(moreItemBg.color.r, moreItemBg.color.g, moreItemBg.color.b, 0);

        moreMenuItemShowButton.SetActive(true);
        moreMenuItemHideButton.SetActive(false);

        StartCoroutine(FadeOut(startColor, endColor));
        StartCoroutine(ZoomOut());
    }


    IEnumerator FadeIn(Color startColor, Color endColor)
    {
        float time = 0.2f;
        float t = 0.0f;
        float percentage;

        moreItem.SetActive(true);

        // t grows after each yield, so the first frame applies percentage 0. The loop ends once t
        // passes 0.2 s, so the last colour set is from the last frame at or below it.
        while (t <= time)
        {
            percentage = t / time;
            moreItemBg.color = Color.Lerp(startColor, endColor, percentage);
            yield return null;
            t += Time.deltaTime;
        }
    }


    IEnumerator FadeOut(Color startColor, Color endColor)
    {
        float time = 0.2f;
        float t = 0.0f;
        float percentage;

        while (t <= time)
        {
            percentage = t / time;
            moreItemBg.color = Color.Lerp(startColor, endColor, percentage);
            yield return null;
            t += Time.deltaTime;
        }

        // The background stays visible until the fade-out loop has finished.
        background.SetActive(false);
    }


    IEnumerator ZoomIn()
    {
        isClickable = false;

        // Entries start 0.02 s apart. With 5 entries the last starts at 0.08 s, and isClickable
        // returns true at about 0.1 s, before that entry's 0.1 s zoom ends.
        for(int i = 0; i < moreItems.Length; i++)
        {
            StartCoroutine(ZoomingIn(moreItems[i]));
            yield return new WaitForSeconds(0.02f);
        }

        isClickable = true;
    }


    IEnumerator ZoomingIn(GameObject obj)
    {
        RectTransform rect = obj.GetComponent<RectTransform>();

        obj.SetActive(true);

        float time = 0.1f;
        float t = 0.0f;
        float percentage;

        while (t <= time)
        {
            percentage = t / time;
            rect.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, percentage);
            yield return null;
            t += Time.deltaTime;
        }

        // Snaps to full size because the last sampled percentage can fall short of 1.
        rect.localScale = Vector3.one;
    }


    IEnumerator ZoomOut()
    {
        isClickable = false;

        // Entries shrink in the reverse of ZoomIn's order, so the last entry goes first.
        for (int i = moreItems.Length - 1; i >= 0; i--)
        {
            StartCoroutine(ZoomingOut(moreItems[i]));
            yield return new WaitForSeconds(0.02f);
        }

        moreItem.SetActive(false);
        isClickable = true;
    }


    IEnumerator ZoomingOut(GameObject obj)
    {
        RectTransform rect = obj.GetComponent<RectTransform>();

        float time = 0.1f;
        float t = 0.0f;
        float percentage;

        while (t <= time)
        {
            percentage = t / time;
            rect.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, percentage);
            yield return null;
            t += Time.deltaTime;
        }

        rect.localScale = Vector3.zero;
        // This leaves the entry in the state Start sets, hidden at zero scale, which ZoomingIn
        // starts from.
        obj.SetActive(false);
    }


}
