/*
 * On wider screens, where width over height is at least 0.7 (a 3:4 portrait screen gives 0.75, a
 * 9:16 one 0.5625), shrinks the more menu to 80% and moves it to a fixed position.
 */
using UnityEngine;

public class MoreMenuForceResize : MonoBehaviour {

	#region Variable Declaration...
	public RectTransform moreMenuItemsRect;

    Camera cam;
    #endregion...

    #region Standard Method...
	void Awake() {
        cam = Camera.main;
        if(cam.aspect >= 0.7f) {
            moreMenuItemsRect.localScale = new Vector3(0.8f, 0.8f, 1f);
            moreMenuItemsRect.anchoredPosition = new Vector3(0f, -497f, 0f);
        }
    }
	#endregion...
}
