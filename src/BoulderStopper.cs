/*
 * A trigger that, when a rigidbody on layer 10 enters, deactivates itself and scales that body's
 * velocity by velocityMultiplier; Respawn reactivates it.
 */
using UnityEngine;

public class BoulderStopper : MonoBehaviour, IRespawn
{
	public float velocityMultiplier;
	private Rigidbody stoppableObject;

	public bool respawnable = true;

	private void Awake()
	{
		if(respawnable)
			Respawn.AddToRespawnList(this);
	}

	private void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.layer == 10) // Boulders Layer
		{
			stoppableObject = c.GetComponent<Rigidbody>();
			Invoke("Disable", 0f);
		}
	}

	private void Disable()
	{
		gameObject.SetActive(false);
		// A multiplier of 0.5 halves the boulder's speed.
		if(stoppableObject) stoppableObject.velocity *= velocityMultiplier;
	}

	public void OnRespawn()
	{
		gameObject.SetActive(true);
	}
}
