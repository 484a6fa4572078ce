/*
 * Drains a countdown image over five seconds while enabled and closes the popup once it empties;
 * disabling refills it.
 */
using UnityEngine;
using UnityEngine.UI;
using static Notification;

public class Revival : MonoBehaviour {

    public Image full;
    bool isOpened;
    float fillAmount = 1f;
	void OnEnable () {
        isOpened = true;
	}
	
	// Update is called once per frame
	void Update () {

        

        if (isOpened)
        {
            // Removing deltaTime/5 each frame empties 1.0 in five seconds.
            fillAmount -= Time.deltaTime / 5;
        }

        full.fillAmount = fillAmount;
        if (fillAmount < 0 &&isOpened )
        {
            isOpened = false;
            Notify.ClosePopUp();
        }
	}

    void OnDisable()
    {
        isOpened = false;
        full.fillAmount = 1;
        fillAmount = 1;
    }
}
