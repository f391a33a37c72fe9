/*
 * Records the rigidbody's gravity, kinematic and constraint settings and the local pose in Awake,
 * then restores them with zero velocity on each respawn. It leaves the respawn list when
 * destroyed.
 */
using UnityEngine;

public class ResetRigidbody : MonoBehaviour, IRespawn
{

    Rigidbody rig;
    bool useGravity;
    bool isKinematic;
    RigidbodyConstraints constraints;
    Vector3 localPosition;
    Vector3 localEulerAngles;
    bool once;

    void Awake()
    {
        rig = GetComponent<Rigidbody>();
        useGravity = rig.useGravity;
        isKinematic = rig.isKinematic;
        constraints = rig.constraints;
        localPosition = transform.localPosition;
        localEulerAngles = transform.localEulerAngles;
        Respawn.AddToRespawnList(this, 0);
    }

    public void OnRespawn()
    {
        rig.useGravity = useGravity;
        rig.isKinematic = isKinematic;
        rig.constraints = constraints;
        rig.velocity = Vector3.zero;
        rig.angularVelocity = Vector3.zero;

        // Local values are restored rather than world values, so the pose stays relative to the
        // parent as it was in Awake.
        transform.localPosition = localPosition;
        transform.localEulerAngles = localEulerAngles;
    }

    void OnDestroy()
    {
        Respawn.RemoveFromRespawnList(this, 0);
    }
}
