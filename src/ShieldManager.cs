using UnityEngine;
using System.Collections;

/// <summary>
/// The ball's shield: it absorbs one mine, which then explodes where it stood.
/// </summary>
public class ShieldManager : MonoBehaviour
{
    public static ShieldManager instance;
    public static bool isShieldActive = false;
    public static Vector3 explodePos;
    public GameObject shield;

    void Awake()
    {
        instance = instance == null ? this : instance;
    }

    void Start()
    {
        // A game starts without a shield.
        isShieldActive = false;
        shield.SetActive(false);
    }

    public void ActivateShield()
    {
        shield.SetActive(true);
        isShieldActive = true;
        SoundManager.instance.PlaySound(SoundManager.instance.sound_ShieldGet);
    }

    public void DeactivateShield()
    {
        shield.SetActive(false);
        isShieldActive = false;
        StartCoroutine(Explode());
    }

    IEnumerator Explode()
    {
        // The ball passes through the absorbed mine while the explosion plays.
        GlobalData.canCollide = false;
        GameObject go = Instantiate(Prefabs.instance.explosionParticle, explodePos, Quaternion.identity) as GameObject;
        go.GetComponent<ParticleSystem>().Play();
        yield return Wait.WAIT_FOR_HALF_SECOND;
        GlobalData.canCollide = true;
        yield return Wait.WAIT_FOR_HALF_SECOND;
        Destroy(go);
    }
}
