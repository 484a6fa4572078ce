using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// Animations to run as coroutines; one timed step serves the fades, the zooms and Helper's moves.
/// </summary>
public static class Actions
{
    /// <summary>
    /// Calls step once a frame with the progress from 0 to 1 over the time, ending on 1.
    /// </summary>
    public static IEnumerator Animate(float time, Action<float> step)
    {
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            step(t / time);
            yield return null;
        }
        step(1);
    }

    /// <summary>
    /// The alpha is clamped to 0..1.
    /// </summary>
    public static IEnumerator FadeTo(Graphic graphic, float alpha, float time)
    {
        Color from = graphic.color;
        Color to = new Color(from.r, from.g, from.b, Mathf.Clamp01(alpha));
        return Animate(time, p => graphic.color = Color.Lerp(from, to, p));
    }

    public static IEnumerator ZoomTo(GameObject go, Vector3 scale, float time)
    {
        Vector3 from = go.transform.localScale;
        return Animate(time, p => go.transform.localScale = Vector3.Lerp(from, scale, p));
    }
}
