/*
 * A trigger volume that moves a group of MovableObjects to their next target over moveTime when
 * the player or the chosen activator collider enters. It reports start, end, return, cancel and
 * exit to the INotify components on its own GameObject. FixedUpdate runs only while enabled. It
 * either advances the move or, after the trigger was left with canReturn set, rewinds at
 * returnSpeed until the forward time is used up. On completion it finishes each object, counts an
 * activation on each chained mover, sends OnEnd and hides its GameObject after deactivateTime.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour, IRespawn
{
    public MovableObjects[] objects;
    public float moveTime;
    public float returnSpeed = 1f;
    public bool canReturn = false;
    public ObjectMover[] chainableMovers;
    public int activationCount = 0;
    public float deactivateTime = 0f;
    public bool respawnable = false;
    public bool triggerByPlayer = true;
    public bool triggerByCollider = false;
    public Collider activator = null;
    public bool gizmo = true;
    public bool deactivateOnAwake = false;

    /// <summary>
    /// Timers start at 0.01 rather than 0, and every reset uses the same value.
    /// </summary>
    private float currentMoveTime = 0.01f;
    private float currentReturnTime = 0.01f;
    private int currentActivationCount;
    bool returning = false;
    Collider col;

    INotify[] notifyScripts;

    void Awake()
    {
        enabled = false;
        notifyScripts = GetComponents<INotify>();
        Respawn.AddToRespawnList(this);
        col = GetComponent<Collider>();

        if (deactivateOnAwake)
            gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
		if (!returning)
			Moving ();
		else
			Returning ();
    }

	void Moving()
	{
		// Each step passes the full moveTime so objects keep a constant speed, while the counter
		// tracks how long the move has run.
		if (currentMoveTime < moveTime)
		{
			foreach (MovableObjects mo in objects)
				mo.Move(moveTime);

			currentMoveTime += Time.deltaTime;
		}
		else if (AllObjectsFinished())
		{
			foreach (MovableObjects mo in objects)
				mo.OnFinish();

			foreach (ObjectMover om in chainableMovers)
				om.ActivateMover();
			
			foreach (INotify n in notifyScripts)
				n.OnEnd();
			
			enabled = false;
			// Inactive, the mover no longer triggers until a chained mover's ActivateMover or a
			// respawn reactivates it.
			Invoke("DeactivateMover", deactivateTime);
		}
	}

	void Returning()
	{
		foreach (MovableObjects mo in objects)
			mo.Return(moveTime / returnSpeed);

		currentReturnTime += Time.deltaTime * returnSpeed;
        // Rewinding ends once the scaled return time passes the forward time spent. For example,
        // 1.5 seconds of moving at returnSpeed 2 takes about 0.75 seconds to undo.
        if(currentReturnTime > currentMoveTime)
		{
			currentMoveTime = 0.01f;
			currentReturnTime = 0.01f;
			
			returning = false;
			
			foreach (MovableObjects mo in objects)
				mo.OnCancel();

            foreach (INotify n in notifyScripts)
                n.OnCancel();

			enabled = false;
		}
	}

    void OnTriggerEnter(Collider c)
    {
		// Entries are ignored during a forward move but accepted while idle or returning.
		if (enabled && !returning)
			return;

        if (triggerByPlayer && c.gameObject.layer == Layers.Player
            || triggerByCollider && c.Equals(activator))
        {
		    OnEnter();
        }
    }

	public void OnEnter()
	{
		foreach (INotify n in notifyScripts)
			n.OnStart();

		// Re-entering mid-return subtracts the rewound time so the forward timer matches the
		// partly returned pose. For example, moved 1.5 and rewound 0.5 resumes at 1.0. When idle,
		// 0.01 minus 0.01 restarts at 0.
		currentMoveTime -= currentReturnTime;
		
		returning = false;

		enabled = true;
	}

    /// <summary>
    /// Returns true only when c is a qualifying source and, if both sources are used and this
    /// object has a collider, the other source's bounds no longer overlap it. So leaving while the
    /// other is still inside doesn't count as an exit.
    /// </summary>
    bool NotColliding(Collider c)
    {
        if (col)
        {
            if (triggerByPlayer && c.gameObject.layer == Layers.Player)
            {
                if (triggerByCollider)
                {
                    if (col.bounds.Intersects(activator.bounds))
                        return false;
                }
                return true;
            }
            else if (triggerByCollider && c.Equals(activator))
            {
                if (triggerByPlayer)
                {
                    if (col.bounds.Intersects(PlayerDot.instance.capsule.bounds))
                        return false;
                }
                return true;
            }
        }
        else
        {
            if (triggerByPlayer && c.gameObject.layer == Layers.Player)
            {
                return true;
            }
            else if (triggerByCollider && c.Equals(activator))
            {
                return true;
            }
        }

        return false;
    }

    void OnTriggerExit(Collider c)
    {
        if (NotColliding(c))
        {
            if (canReturn)
            {
                foreach (INotify n in notifyScripts)
                    n.OnReturn();

                currentReturnTime = 0.01f;
                returning = true;
            }
            else
            {
                foreach (INotify n in notifyScripts)
                    n.OnExit();
                // Without canReturn, the move just pauses where it is until the next entry.
                enabled = false;
            }
        }
    }

    bool AllObjectsFinished()
    {
        bool allObjectsFinished = true;

        foreach (MovableObjects mo in objects)
            allObjectsFinished &= mo.HasFinished();

        return allObjectsFinished;
    }

    void ActivateMover()
    {
        currentActivationCount++;

        // It takes activationCount calls: with 3, the third call shows the mover and resets the
        // count. With 0 or 1, every call shows it.
        if (currentActivationCount >= activationCount)
        {
            currentActivationCount = 0;
            gameObject.SetActive(true);
        }
    }

    void DeactivateMover()
    {
        gameObject.SetActive(false);
    }

    #region IRespawn implementation

    public void OnRespawn()
    {
        if (!respawnable)
            return;

        currentActivationCount = 0;
        // Movers that wait on chained activations are hidden again, and the rest are shown.
        gameObject.SetActive(activationCount > 0 ? false : true);
        currentMoveTime = 0.01f;
        currentReturnTime = 0.01f;
    }

    void OnDestroy()
    {
        Respawn.RemoveFromRespawnList(this);
    }

    #endregion

    void OnDrawGizmos()
    {
        if (!gizmo)
            return;

        Color c = Color.yellow;
        c.a = 0.5f;
        Gizmos.color = c;

        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        BoxCollider b = GetComponent<BoxCollider>();
        if (b)
        {
            Gizmos.DrawCube(b.center, b.size);
        }
        else
        {
            Gizmos.DrawCube(Vector3.zero, Vector3.one);
        }
    }
}
