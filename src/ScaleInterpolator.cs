/*
 * Scales by the ratio of camera distances: moving from 5 to 10 units away doubles it.
 */
using UnityEngine;

public class ScaleInterpolator : MonoBehaviour
{
    public void RefreshScale(Vector3 from, Vector3 to)
    {
        Vector3 cam = Camera.main.transform.position;
        transform.localScale *= Vector3.Distance(cam, to) / Vector3.Distance(cam, from);
    }
}
