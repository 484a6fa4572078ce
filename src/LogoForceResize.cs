/*
 * At start, picks a preset logo scale and anchored position from the main camera's aspect ratio,
 * and leaves the object's own values when no preset matches.
 */
using UnityEngine;

public class LogoForceResize : MonoBehaviour{

    public RectTransform rect;
    Camera cam;
    public Vector3 scaleIPhone4;
    public Vector3 ancorIPhone4;
    public Vector3 scaleIPhone5;
    public Vector3 ancorIPhone5;
    public Vector3 scaleIPad;
    public Vector3 ancorIPad;

    private float iPhone_4_Aspect = 0.6666667f;
    private float iPhone_5_Aspect = 0.5633803f;
    private float iPhone_6_Aspect = 0.5622189f;
    private float iPhone_6_Plus_Aspect = 0.5625f;
    private float iPad_Aspect = 0.75f;
    private float android_16_9_Aspect = 9f / 16f;
    private float android_4_3_Aspect = 3f / 4f;
    private float android_3_2_Aspect = 2f / 3f;
    private float android_8_5_Aspect = 5f / 8f;
    private float android_5_3_Aspect = 3f / 5f;


    void Awake() {
        cam = Camera.main;
    }

    /// <summary>
    /// Checks run in order and the first within 0.05 wins: an aspect of 0.6 is 0.0375 from 0.5625
    /// and takes the 16:9 preset, while 0.625 misses both 0.5625 and 0.75 and lies 0.042 from
    /// 0.667, so it takes the 3:2 preset.
    /// </summary>
    void Start () {
        // for android
	    if ( Approximately(cam.aspect,android_16_9_Aspect) ) {
            // 16/9
            // resize to iphone 5
            rect.localScale = scaleIPhone5;
            rect.anchoredPosition = ancorIPhone5;
        } else if (Approximately(cam.aspect, android_4_3_Aspect)) {
            // iPad
            rect.localScale = scaleIPad;
            rect.anchoredPosition = ancorIPad;
        } else if (Approximately(cam.aspect, android_3_2_Aspect)) {
            // iPhone 4
            rect.localScale = scaleIPhone4;
            rect.anchoredPosition = ancorIPhone4;
        }
    }

    /// <summary>
    /// A difference of exactly 0.05 still counts as a match.
    /// </summary>
    bool Approximately(float a, float b) {
        float diff = Mathf.Abs(a-b);
        if (diff > 0.05f) {
            return false;
        }
        return true;
    }

}
