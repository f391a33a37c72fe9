/*
 * Stores the object's starting position and Euler rotation in Awake, in local or world space as
 * `local` selects. It puts them back when Respawn calls OnRespawn, and also zeroes the velocity of
 * any Rigidbody on the object.
 */
using UnityEngine;

/// <summary>
/// Reposition the an object to it original place on death
/// </summary>
public class RepositionOnDeath : MonoBehaviour, IRespawn
{

    public bool local;
    

    private Vector3 initPos;
    private Vector3 initRot;
    private Rigidbody rig;

    // Use this for initialization
    void Awake()
    {
        initPos = local? transform.localPosition : transform.position;
        initRot = local ? transform.localEulerAngles : transform.eulerAngles;
        
        rig = GetComponent<Rigidbody>();

        // Queue 10 runs after every lower-numbered queue, because Respawn visits the queues in
        // ascending order.
        Respawn.AddToRespawnList(this, 10);
    }

    public void OnRespawn()
    {
        if (local)
        {
            transform.localPosition = initPos;
            transform.localEulerAngles = initRot;
        }
        else
        {
			transform.position = initPos;
			transform.eulerAngles = initRot;

        }

        if (rig)
        {
            rig.velocity = Vector3.zero;
            rig.angularVelocity = Vector3.zero;
        }
    }
}
