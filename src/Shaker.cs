/*
 * Shakes its object for 12 frames, moving it each frame to a random offset of up to magnitude on x
 * and y from where it stood, then puts it back. While a shake runs, more Shake calls are ignored,
 * so the saved position is never a shaken one.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes its object for a few frames, then puts it back where it was.
/// </summary>
public class Shaker : MonoBehaviour
{
    public static Shaker instance;
    public float magnitude = 0.1f;
    bool isShaking = false;

    void Awake()
    {
        instance = instance == null ? this : instance;
    }

    public void Shake()
    {
        if (!isShaking)
        {
            StartCoroutine(Shaking());
        }
    }

    IEnumerator Shaking()
    {
        isShaking = true;
        Vector3 origin = transform.localPosition;
        for (int i = 0; i < 12; i++)
        {
            transform.localPosition = origin + new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0);
            yield return null;
        }
        transform.localPosition = origin;
        isShaking = false;
    }
}
