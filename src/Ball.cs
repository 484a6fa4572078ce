/*
 * Moves the ball at the difficulty's speed by easing its velocity each physics step, and on each
 * collision it flashes one reused particle effect and scores hits on the circle layer.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public float speed = 3.25f;
    public float factor = 10f;
    Vector3 from;
    Vector3 to;
    Rigidbody2D rb;
    GameObject go;

    void Start()
    {
        // One effect object is made here, moved to each hit, and hidden by Deact a second later.
        go = (GameObject)Instantiate(Prefabs.instance.hitParticle);
        go.SetActive(false);

        if (PlayerPurchaseManager.instance)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = CharacterManager.Get(PlayerPurchaseManager.instance.GetLastSelectedPlayer()).Sprite;
        }

        // This overwrites the inspector value, so the 3.25 default only holds until Start runs.
        speed = Difficulty.Instance.ballSpeed;
        rb = gameObject.GetComponent<Rigidbody2D>();
        rb.AddForce(new Vector2(10f, 0));//initial force
    }

    void FixedUpdate()
    {
        from = rb.velocity;
        to = from.normalized * speed;
        // Each step closes factor times fixedDeltaTime of the gap: with 10 and 0.02 s that is 0.2,
        // so a speed of 5 heading for 3 becomes 4.6.
        rb.velocity = Vector3.Lerp(from, to, Time.fixedDeltaTime * factor);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (gameObject.activeInHierarchy)
        {
            ExplodeEffect(gameObject.transform);
        }

        if (collision.gameObject.layer == Layers.Circle)
        {
            ScoreManager.instance.UpdateScore();
            SoundManager.instance.PlaySound(SoundManager.instance.sound_CollisionWithCircle);
        }
    }

    void ExplodeEffect(Transform tr)
    {
        go.SetActive(true);
        go.transform.position = new Vector3(tr.position.x, tr.position.y, -1);
        Invoke("Deact", 1);
    }

    void Deact()
    {
        go.SetActive(false);
    }
}
