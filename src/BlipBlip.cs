/*
 * Flashes a sprite between black and the color it had at Start, switching every 0.15 s after a 0.1
 * s delay.
 */
using UnityEngine;

public class BlipBlip : MonoBehaviour
{
    public SpriteRenderer rend;
    public Color rendDefaultColor;
    bool isBlack = false;

    void Start()
    {
        rendDefaultColor = rend.color;
        InvokeRepeating("DoBlipBlip", .1f, .15f);
    }

    void DoBlipBlip()
    {
        if (!isBlack)
        {
            isBlack = true;
            rend.color = Color.black;
        }
        else
        {
            isBlack = false;
            rend.color = rendDefaultColor;
        }
    }
}
