/*
 * Each LateUpdate, closes the gap to target scaled per axis, and can repeat the move on respawn.
 */
using UnityEngine;

public class CopyPosition : MonoBehaviour, IRespawn
{
	public Transform target;
	public Vector3 constrains;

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
		// With constrains (1,0,1), self at (0,0,0) and target at (10,2,4), the move is (10,0,4); a
		// factor of 0.5 closes half the gap each frame.
		Vector3 distance = target.position - transform.position;
		transform.Translate(Vector3.Scale(distance, constrains), Space.World);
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
