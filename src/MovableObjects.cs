/*
 * Steps one object through a cycle of target transforms, moving it a little each frame at a speed
 * derived from the distance and angle to the current target. ObjectMover calls Move or Return on
 * every step, then OnFinish or OnCancel at the end. OnFinish turns the reached target into the new
 * start and advances the index, wrapping back to the first. An optional IReady on the same object
 * gates HasFinished for the first leg only.
 */
using UnityEngine;

public class MovableObjects : MonoBehaviour, IRespawn
{
    public Transform[] positions;
    public bool respawnable = false;

    private int currentPos = 0;
    // Kept in the parent's space, so the places move with the module the object is in.
    private Vector3 startLocal, initialLocal;
    private Vector3 startPosition { get { return transform.parent.TransformPoint(startLocal); } set { startLocal = transform.parent.InverseTransformPoint(value); } }
    private Vector3 initialPosition { get { return transform.parent.TransformPoint(initialLocal); } set { initialLocal = transform.parent.InverseTransformPoint(value); } }
    private Quaternion startRotation;
    private Quaternion initialRotation;
    private float distance;
    private float degrees;
    private IReady ready;

    public void Awake()
    {
        ready = GetComponent<IReady>();
        startPosition = initialPosition = transform.position;
        startRotation = initialRotation = transform.rotation;
        SetDs();

        if (respawnable)
            Respawn.AddToRespawnList(this);
    }

    void SetDs()
    {
        // This is measured from the current pose once per leg, so each step covers the whole gap
        // in the time passed to Move at a constant speed. For example, 4 units over a 2 second
        // move is 2 units per second.
        distance = (transform.position - positions[currentPos].position).magnitude;
        degrees = Quaternion.Angle(transform.rotation, positions[currentPos].rotation);
    }

    public void Move(float moveTime)
    {
        MoveObject(positions[currentPos].position, positions[currentPos].rotation, moveTime);
    }

    public void Return(float moveTime)
    {
        MoveObject(startPosition, startRotation, moveTime);
    }

    void MoveObject(Vector3 pos, Quaternion rot, float time)
    {
        // A time near zero would divide by zero below, so the step is skipped.
        if (time >= -0.0001f && time <= 0.0001f)
            return;

        transform.position = Vector3.MoveTowards(transform.position, pos, (distance / time) * Time.deltaTime);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, rot, (degrees / time) * Time.deltaTime);
    }

    public bool HasFinished()
    {
        // With no IReady, finishing depends only on the caller's timing.
        return ready != null ? ready.HasFinished() : true;
    }

    public void OnCancel()
    {
        // This snaps back to the start of the current leg, not to the initial pose.
        transform.position = startPosition;
        transform.rotation = startRotation;
    }

    public void OnFinish()
    {
        transform.position = startPosition = positions[currentPos].position;
        transform.rotation = startRotation = positions[currentPos].rotation;
        if (ready != null)
        {
            ready.OnFinish();
            // The IReady is dropped after it is notified, so later legs aren't gated.
            ready = null;
        }

        currentPos++;

        // Past the last target, the index wraps to 0. For example, with 3 positions the order is
        // 0, 1, 2, 0.
        if (currentPos >= positions.Length)
        {
            currentPos = 0;
        }

        SetDs();
    }

    public void OnRespawn()
    {
        // The first leg waits for its ready check again.
        ready = GetComponent<IReady>();
        currentPos = 0;
        transform.position = startPosition = initialPosition;
        transform.rotation = startRotation = initialRotation;
        SetDs();
    }
}
