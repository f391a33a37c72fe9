/*
 * While the player is inside its trigger, pushes the player's rigidbody by this object's movement
 * each physics step; a helper transform keeps the previous position.
 */
using UnityEngine;

public class DeltaForce : MonoBehaviour, IRespawn
{
	Transform lastPosition;
	Vector3 deltaPosition;
	Rigidbody player;

	public Vector3 axis = Vector3.one;

	void Awake()
	{
		// Unity still sends trigger messages to disabled components, which is how OnTriggerEnter
		// switches it on.
		enabled = false;
		lastPosition = new GameObject("PlayerLastPos " + gameObject.name).transform;
		lastPosition.parent = RuntimeObjectHolder.instance;

		Respawn.AddToPreRespawnList(this);
	}

	void Start()
	{
		player = PlayerDot.instance.rig;
	}

	void FixedUpdate()
	{
		if(!enabled) return;

		deltaPosition = transform.position - lastPosition.position;
		lastPosition.position = transform.position;
		// Dividing by the step time squared turns displacement into force: 0.1 units in a 0.02 s
		// step gives 0.1 / 0.0004 = 250, scaled per axis.
		player.AddForce(Vector3.Scale(deltaPosition,axis) / (Time.deltaTime * Time.deltaTime));
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.layer == Layers.Player)
		{
			// Resyncing first keeps the first delta from including movement made before entry.
			lastPosition.position = transform.position;
			enabled = true;
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		if(c.gameObject.layer == Layers.Player)
		{
			enabled = false;
		}
	}

	void OnDisable()
	{
		enabled = false;
	}

	public void OnRespawn()
	{
		enabled = false;
	}

	void OnDestroy()
	{
		Respawn.RemoveFromRespawnList(this);
	}
}
