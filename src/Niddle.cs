using UnityEngine;

/// <summary>
/// The fortune wheel's needle. While it lies on the wheel it is responsive: the slice under it is
/// the winner, and each change of slice ticks.
/// </summary>
public class Niddle : MonoBehaviour
{
    public static Niddle instance;
    public static bool niddleResponsive = false;
    public static GameObject winGameObject;
    /// <summary>
    /// The wheel whose children are the slices, each named by its prize.
    /// </summary>
    public GameObject wheel;
    public Vector3 liftOffset = new Vector3(0, 0.3f, 0);
    Vector3 restPosition;

    void Awake()
    {
        instance = instance == null ? this : instance;
        restPosition = transform.localPosition;
    }

    void Update()
    {
        if (!niddleResponsive)
        {
            return;
        }
        GameObject slice = SliceUnderNeedle();
        if (slice != winGameObject)
        {
            winGameObject = slice;
            SoundManager.instance.PlaySound(SoundManager.instance.sound_spin_tick);
        }
    }

    public void TakeNeedleForward()
    {
        niddleResponsive = false;
        transform.localPosition = restPosition + liftOffset;
    }

    public void BringNeedleBack()
    {
        transform.localPosition = restPosition;
        niddleResponsive = true;
    }

    GameObject SliceUnderNeedle()
    {
        GameObject nearest = null;
        float nearestDistance = float.MaxValue;
        foreach (Transform slice in wheel.transform)
        {
            float distance = Vector3.Distance(slice.position, transform.position);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = slice.gameObject;
            }
        }
        return nearest;
    }
}
