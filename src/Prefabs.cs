using UnityEngine;

/// <summary>
/// What the gameplay copies: the ball's hit, the mine's explosion and the mine itself.
/// </summary>
public class Prefabs : MonoBehaviour
{
    public static Prefabs instance;
    public GameObject hitParticle;
    public GameObject explosionParticle;
    public GameObject mine;

    void Awake()
    {
        instance = instance == null ? this : instance;
    }
}
