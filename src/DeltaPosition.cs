using UnityEngine;

/// <summary>
/// While the player is inside its trigger, adds this object's movement since the previous physics
/// step directly to the player's position, skipping locked axes, so the player rides along without
/// forces.
/// </summary>
public class DeltaPosition : MonoBehaviour, IRespawn
{
	Transform lastPosition;
	public DeltaConstrains constrains;
	Vector3 deltaPosition;
	Vector3 deltaConstrains;

	[System.Serializable]
	public class DeltaConstrains
	{
		public bool x, y, z;
	}

	void Awake()
	{
		enabled = false;
		lastPosition = new GameObject("Last delta position").transform;
		lastPosition.parent = RuntimeObjectHolder.instance;

		deltaConstrains = Vector3.zero;
		// A ticked axis is locked: constrains.y true gives (1,0,1), so a move of (0.2,0.5,0)
		// shifts the player by (0.2,0,0).
		deltaConstrains.x = constrains.x ? 0 : 1;
		deltaConstrains.y = constrains.y ? 0 : 1;
		deltaConstrains.z = constrains.z ? 0 : 1;

		Respawn.AddToRespawnList(this);
	}

	void FixedUpdate()
	{
		if(!enabled) return;

		deltaPosition = transform.position - lastPosition.position;

		deltaPosition = Vector3.Scale(deltaPosition, deltaConstrains);

		lastPosition.position = transform.position;

		PlayerDot.instance.transform.position += deltaPosition;
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.layer == Layers.Player)
		{
			// Resync before enabling so the first delta starts at the moment of entry.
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
