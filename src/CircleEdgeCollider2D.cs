/*
 * Builds a circular edge collider at Start from NumPoints evenly spaced points at Radius around
 * the object's origin.
 */
using UnityEngine;

[RequireComponent(typeof(EdgeCollider2D))]
public class CircleEdgeCollider2D : MonoBehaviour
{
    EdgeCollider2D EdgeCollider;
    public float Radius = 1f;
    public int NumPoints = 32;

    void Start()
    {
        CreateCircle();
    }

    void CreateCircle()
    {
        // The extra point repeats the first, because angle 2π lands back on (0, Radius), and this
        // closes the loop; with 32 points each step is π/16.
        Vector2[] ColliderPoints = new Vector2[NumPoints + 1];
        EdgeCollider = GetComponent<EdgeCollider2D>();
        for (int cnt = 0; cnt <= NumPoints; cnt++)
        {
            float Angle = (Mathf.PI * 2) / NumPoints * cnt;
            ColliderPoints[cnt] = new Vector2(Mathf.Sin(Angle), Mathf.Cos(Angle)) * Radius;
        }
        EdgeCollider.points = ColliderPoints;
    }
}
