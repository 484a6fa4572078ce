/*
 * Shared constants for UI animation: scale and position vectors, and WaitForSeconds objects that
 * can be reused across coroutine yields instead of being created on each yield. Vect and Wait
 * return a cached object for a listed value and build a new one for any other value.
 */
using UnityEngine;
using System.Collections.Generic;

public class PV
{
    public static Vector3 VECTOR_P3 = new Vector3(.3f, .3f, 1f);
    public static Vector3 VECTOR_1_P3 = new Vector3(1.3f, 1.3f, 1f);
    public static Vector3 VECTOR_0 = new Vector3(0f, 0f, 1f);
    public static Vector3 VECTOR_1 = new Vector3(1f, 1f, 1f);
    public static Vector3 VECTOR_2 = new Vector3(2f, 2f, 1f);
    public static Vector3 VECTOR_4 = new Vector3(4, 4, 1f);
    public static Vector3 VECTOR_30 = new Vector3(30, 30, 1f);
    public static Vector3 VECTOR_M1000 = new Vector3(0f, -1000, 0f);
    public static Vector3 VECTOR_LOGO_RIGHT = new Vector3(908f, 98f, 0);
    public static Vector3 VECTOR_LOGO_XRIGHT = new Vector3(-56f, -6f, 0);



    public static WaitForSeconds WAIT_FOR_1 = new WaitForSeconds(1f);
    public static WaitForSeconds WAIT_FOR_P1 = new WaitForSeconds(.1f);
    public static WaitForSeconds WAIT_FOR_P2 = new WaitForSeconds(.2f);
    public static WaitForSeconds WAIT_FOR_P3 = new WaitForSeconds(.3f);

    /// <summary>
    /// Lookup uses exact float equality; only 1f maps to a cached vector, VECTOR_1.
    /// </summary>
    private static Dictionary<float, Vector3> Vects = new Dictionary<float, Vector3>()
    {
        { 1f, PV.VECTOR_1 }
    };

    /// <summary>
    /// Only .1f and .2f are cached, so Wait(.3f) builds a new object rather than returning
    /// WAIT_FOR_P3. A computed float that is not exactly equal to a key also gets a new object.
    /// </summary>
    private static Dictionary<float, WaitForSeconds> Waits = new Dictionary<float, WaitForSeconds>()
    {
        { .1f, PV.WAIT_FOR_P1 },
        { .2f, PV.WAIT_FOR_P2 },
    };

    /// <summary>
    /// Only 1 is cached: Vect(2f) returns a new vector, not VECTOR_2.
    /// </summary>
    public static Vector3 Vect(float value)
    {
        return Vects.ContainsKey(value) ? Vects[value] : new Vector3(value, value, 1f);
    }

    public static WaitForSeconds Wait(float value)
    {
        return Waits.ContainsKey(value) ? Waits[value] : new WaitForSeconds(value);
    }
}
