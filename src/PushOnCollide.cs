/*
 * When an object on the Activator layer enters, pushes each listed rigidbody with the intruder's
 * velocity plus force, times forceMultiplier, and may make its own collider a trigger. If
 * isRespawnable, OnRespawn makes the bodies kinematic triggers again.
 */
using UnityEngine;

public class PushOnCollide : MonoBehaviour, IRespawn
{
    public float forceMultiplier = 100;
    public bool activated;
    public Vector3 force = Vector3.up;
    public bool makeTrigger;
    public bool isRespawnable;
    public Rigidbody[] pushableObjects;

    private Collider col;
    private bool initTriggerValue;

    private void Awake()
    {
        col = GetComponent<Collider>();
        if (makeTrigger)
        {
            // Recorded only when makeTrigger is set, which is also the only case in which
            // OnRespawn restores it.
            initTriggerValue = col.isTrigger;

        }
        Respawn.AddToRespawnList(this, 0);
    }

    void PushObjects(Vector3 f)
    {
        activated = true;

        var realForce = f * forceMultiplier;
        foreach (var item in pushableObjects)
        {
            item.isKinematic = false;
            item.AddForceAtPosition(realForce, transform.position);
            item.GetComponent<Collider>().isTrigger = false;

            if (!col.isTrigger && makeTrigger)
                col.isTrigger = true;
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        // activated blocks repeat pushes until OnRespawn clears it.
        if (activated) return;
        if (c.gameObject.layer == Layers.Activator)
        {
            Rigidbody rig = c.GetComponent<Rigidbody>();
            // An intruder without a rigidbody adds zero velocity, so only force is applied.
            PushObjects((rig ? rig.velocity : Vector3.zero) + force);
        }
    }

    public void OnRespawn()
    {
        if (!isRespawnable)
            return;
        activated = false;
        foreach (var item in pushableObjects)
        {
            item.isKinematic = true;
            item.GetComponent<Collider>().isTrigger = true;
        }
        if (makeTrigger)
            col.isTrigger = initTriggerValue;
    }
}
