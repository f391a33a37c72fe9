/*
 * Draws a sphere of radius 0.1 at the object's position in the Scene view.
 */
using UnityEngine;

public class SphereGizmo : MonoBehaviour
{
    void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 0.1f);
    }
}
