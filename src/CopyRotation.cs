/*
 * Each LateUpdate, copies target's world rotation onto this object; when respawn is set it
 * registers with Respawn so OnRespawn repeats the copy.
 */
using UnityEngine;

public class CopyRotation : MonoBehaviour, IRespawn
{
	public Transform target;

	public bool respawn;
	
	void Awake()
	{
		if(respawn) Respawn.AddToRespawnList(this, 5);
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		MoveToTarget();
	}

	public void MoveToTarget()
	{
		transform.rotation = target.rotation;
	}
	
	public void OnRespawn()
	{
		MoveToTarget();
	}
	
	void OnDestroy()
	{
		if(respawn) Respawn.RemoveFromRespawnList(this);
	}
}
