/*
 * Tilts a platform by turning its parent's local Z angle, which is kept in the -180..180 range.
 * With rotateTowardsLimit, LateUpdate turns the platform toward limitAngle.z once the activator
 * has entered, and can then drop it. Otherwise Update tilts it by how far the activator stands
 * from its centre and, when reposition is set, eases it back to the start angle. pushOnLimit runs
 * a coroutine that pushes the activator's rigidbody while the tilt is at minAngle or maxAngle.
 * EnablePhysics hands the platform to its rigidbody. OnRespawn, through the respawn list, restores
 * the angle, position and kinematic state.
 */
using System.Collections;
using UnityEngine;

public class PlatformTrampolin : MonoBehaviour, IRespawn
{
    public Collider activator;

    private bool activatorIsPlayer;
    private float playerDistanceToCenterOfThePlaform;

    private Vector3 originalRotation;
    private Vector3 originalPosition;

    private bool startRotatingToLimit;

    bool _activatorEnter;

    bool isAtLimit;
    bool isAtOrigin;

    Rigidbody rig;

    public float rotationSpeed;
    public bool rotateTowardsLimit;

    public bool fallAtLimit;

    public Vector3 limitAngle;
    private Vector3 currentAngle = Vector3.zero;
    public bool reposition = true;

    public bool limits;
    public float minAngle;
    public float maxAngle;

    public bool pushOnLimit;
    public float force;
    Rigidbody playerRig;

    public float fallForce = 10;
    Vector3 eulerAngles
    {
        get
        {
            return gameObject.transform.parent.localEulerAngles;
        }
        set
        {
            Vector3 v = value;
            if (limits)
            {
                // Callers pass angles already mapped to -180..180, so minAngle and maxAngle use
                // that range.
                v.z = Mathf.Clamp(v.z, minAngle, maxAngle);
            }
            gameObject.transform.parent.localEulerAngles = v;
        }
    }


    Vector3 position
    {
        get
        {
            return gameObject.transform.parent.position;
        }
        set
        {
            gameObject.transform.parent.position = value;
        }
    }

    bool activatorEnter
    {
        get
        {
            return _activatorEnter;
        }
        set
        {
            // Setting true starts the push loop, and any other assignment stops all coroutines on
            // this component.
            if (value == true && pushOnLimit)
            {
                StartCoroutine(PushOnLimit());
            }
            else
            {
                StopAllCoroutines();
            }
            _activatorEnter = value;
        }
    }

    void Awake()
    {
        rig = GetComponentInParent<Rigidbody>();
        originalRotation = eulerAngles;
        originalPosition = position;

        // Unity reports 0..360, so e.g. 350 is stored as -10 to compare with the mapped current
        // angle.
        if (originalRotation.z > 180)
        {
            originalRotation.z -= 360;
        }
        else if (originalRotation.z < -180)
        {
            originalRotation.z += 360;
        }

        Respawn.AddToRespawnList(this);
    }

    /// <summary>
    /// With no activator assigned the player capsule is used, which is also what lets OnRespawn
    /// reset the enter flag. The push at the limit moves the activator's rigidbody.
    /// </summary>
    void Start()
    {
        if (!activator)
        {
            activatorIsPlayer = true;
            activator = PlayerDot.instance.capsule;
        }
        if (pushOnLimit)
        {
            playerRig = activator.GetComponent<Rigidbody>();
        }
    }

    IEnumerator PushOnLimit()
    {
        while (true)
        {
            yield return null;
            float angle = eulerAngles.z;
            if (angle > 180)
            {
                angle -= 360;
            }
            else if (angle < -180)
            {
                angle += 360;
            }
            // Pushes within 0.1 degrees of either bound, along local right with the sign of the
            // tilt.
            if (angle - 0.1f <= minAngle || angle + 0.1f >= maxAngle)
            {
                playerRig.AddForce(transform.right * force * Mathf.Sign(angle));
            }
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.Equals(activator))
        {
            if (rotateTowardsLimit)
            {
                startRotatingToLimit = true;
            }
            activatorEnter = true;
            isAtOrigin = false;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.Equals(activator))
        {
            activatorEnter = false;
        }
    }

    void Update()
    {
        // Runs only in follow mode, and only while the activator is on or a return is still
        // needed.
        if ((activatorEnter || reposition) && (!isAtOrigin && rotateTowardsLimit == false))
        {
            currentAngle = eulerAngles;
            float currentAngleZ = currentAngle.z;

            if (currentAngleZ > 180)
            {
                currentAngleZ -= 360;
            }
            else if (currentAngleZ < -180)
            {
                currentAngleZ += 360;
            }
            if (activatorEnter)
            {

                float activatorOffsetX = transform.InverseTransformPoint(activator.transform.position).x;
                // Example: activator 0.5 to local +x, deltaTime 0.02 and rotationSpeed 30 lower
                // the angle by 0.6 degrees this frame.
                currentAngleZ = currentAngleZ - activatorOffsetX * Time.deltaTime * rotationSpeed * 2;
                if (fallAtLimit)
                {
                    // Only the z of limitAngle is used as the falling threshold.
                    if (Mathf.Abs(currentAngleZ) > limitAngle.z)
                    {
                        EnablePhysics();
                    }
                }
            }
            else if (reposition)
            {
                // Returns at rotationSpeed degrees per second, and snaps to the start within 0.1
                // degrees so isAtOrigin ends the updates.
                currentAngleZ = Mathf.MoveTowardsAngle(currentAngleZ, originalRotation.z, Time.deltaTime * rotationSpeed);

                if (Mathf.Abs(currentAngleZ - originalRotation.z) < 0.1f)
                {
                    currentAngleZ = originalRotation.z;
                    isAtOrigin = true;
                }
            }

            currentAngle.z = currentAngleZ;

            eulerAngles = currentAngle;
        }
    }

    void LateUpdate()
    {
        if ((rotateTowardsLimit == true && startRotatingToLimit == true && isAtLimit == false))
        {
            currentAngle = eulerAngles;
            float currentAngleZ = currentAngle.z;
            if (currentAngleZ > 180)
            {
                currentAngleZ -= 360;
            }
            else if (currentAngleZ < -180)
            {
                currentAngleZ += 360;
            }

            // Turns at rotationSpeed degrees per second; reaching the limit sets isAtLimit, which
            // stops further turning.
            currentAngleZ = Mathf.MoveTowardsAngle(currentAngleZ, limitAngle.z, Time.deltaTime * rotationSpeed);

            if (Mathf.Abs(currentAngleZ - limitAngle.z) < 0.1f)
            {
                currentAngleZ = limitAngle.z;
                isAtLimit = true;
                if (fallAtLimit)
                {
                    EnablePhysics();
                }
            }

            currentAngle.z = currentAngleZ;

            eulerAngles = currentAngle;
        }
    }

    void EnablePhysics()
    {
        // Disabling this component stops Update and LateUpdate from fighting the rigidbody. The
        // force is opposite the tilt sign, e.g. an angle of 350 (-10) pushes along +right.
        this.enabled = rig.isKinematic = false;
        float angle = eulerAngles.z;
        angle = angle > 180 ? angle - 360 : angle;
        rig.AddForce(transform.parent.right * Mathf.Sign(-angle) * fallForce);
    }


    public void OnRespawn()
    {
        if (activatorIsPlayer)
        {
            // Only a player activator is cleared here.
            activatorEnter = false;
        }

        isAtLimit = startRotatingToLimit = false;
        eulerAngles = currentAngle = originalRotation;
        enabled = true;
        if (fallAtLimit && rig)
        {
            rig.isKinematic = true;
            // Position is restored only when the platform may have fallen.
            position = originalPosition;
        }
    }

    void OnDestroy()
    {
        Respawn.RemoveFromRespawnList(this);
    }


}
