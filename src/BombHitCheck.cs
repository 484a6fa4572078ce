/*
 * Reacts to a mine's trigger: a shield hit spends the shield at the mine's spot, while a ball hit
 * with no shield hides the ball and the mine, plays a blast and ends the game a second later.
 */
using UnityEngine;
using System.Collections;

public class BombHitCheck : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (GlobalData.canCollide && ShieldManager.isShieldActive && collider.gameObject.layer == Layers.Shield)
        {
            ShieldManager.explodePos = gameObject.transform.position;
            ShieldManager.instance.DeactivateShield();
            SoundManager.instance.PlaySound(SoundManager.instance.sound_ShieldBlast);
        }
        else if (GlobalData.canCollide && !GlobalData.debugMode && !ShieldManager.isShieldActive && collider.gameObject.layer == Layers.Ball)
        {
            collider.gameObject.SetActive(false);
            gameObject.GetComponentInChildren<SpriteRenderer>().enabled = false;
            StartCoroutine(ExplodeEffect(collider.transform));
        }
    }

    IEnumerator ExplodeEffect(Transform tr)
    {
        SoundManager.instance.PlaySound(SoundManager.instance.sound_MineBlast);
        GameObject go = Instantiate(Prefabs.instance.explosionParticle, tr.position, tr.rotation) as GameObject;
        // The blast takes the color BlipBlip saved at its Start, so it is never caught mid-flash
        // as black.
        go.GetComponent<ParticleSystem>().startColor = GetComponent<BlipBlip>().rendDefaultColor;

        yield return Wait.WAIT_FOR_ONE_SECOND;
        Destroy(go);
        Manage.instance.GameOver();
    }
}
