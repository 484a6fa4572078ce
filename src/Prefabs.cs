using UnityEngine;

/// <summary>
/// The effects that the gameplay copies: the ball's hit and the mine's explosion.
/// </summary>
public class Prefabs : MonoBehaviour
{
    public static Prefabs instance;
    public GameObject hitParticle;
    public GameObject explosionParticle;

    void Awake()
    {
        instance = instance == null ? this : instance;
    }
}
