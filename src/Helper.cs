using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Runs the animations of Actions for code that has no object of its own to run them on, then
/// calls done when one is given.
/// </summary>
public class Helper : MonoBehaviour
{
    static Helper runner;

    static Helper Runner()
    {
        if (runner == null)
        {
            GameObject go = new GameObject("Helper");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<Helper>();
        }
        return runner;
    }

    public static void MoveTo(RectTransform rect, Vector2 from, Vector2 to, float time, Action done)
    {
        Runner().StartCoroutine(Then(Actions.Animate(time, p => rect.anchoredPosition = Vector2.Lerp(from, to, p)), done));
    }

    public static void ZoomTo(GameObject go, Vector3 from, Vector3 to, float time, Action done)
    {
        Runner().StartCoroutine(Then(Actions.Animate(time, p => go.transform.localScale = Vector3.Lerp(from, to, p)), done));
    }

    static IEnumerator Then(IEnumerator animation, Action done)
    {
        while (animation.MoveNext())
        {
            yield return animation.Current;
        }
        if (done != null)
        {
            done();
        }
    }
}
