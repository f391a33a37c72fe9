/*
 * While kill is true, kills the player through Respawn on first contact and on every physics step
 * of continued contact, for both triggers and solid colliders. Activator events turn kill on and
 * off.
 */
using UnityEngine;

public class KillOnTouch : MonoBehaviour, IActivable
{
	public bool ignoreInmunity;
	public bool kill = true;

	private void OnTriggerEnter(Collider c)
	{
		if(!kill)
			return;

		if(c.gameObject.layer == Layers.Player)
		{
			// ignoreInmunity is passed to PlayerKilled unchanged.
			Respawn.respawnInstance.PlayerKilled(ignoreInmunity);
		}
	}

	private void OnTriggerStay(Collider c)
	{
		if(!kill)
			return;

		if(c.gameObject.layer == Layers.Player)
		{
			Respawn.respawnInstance.PlayerKilled(ignoreInmunity);
		}
	}

	private void OnCollisionEnter(Collision c)
	{
		if(!kill)
			return;

		if(c.gameObject.layer == Layers.Player)
		{
			Respawn.respawnInstance.PlayerKilled(ignoreInmunity);
		}
	}

	private void OnCollisionStay(Collision c)
	{
		if(!kill)
			return;

		if(c.gameObject.layer == Layers.Player)
		{
			Respawn.respawnInstance.PlayerKilled(ignoreInmunity);
		}
	}

	public void OnActivatorEnter()
	{
		kill = true;
	}

	public void OnActivatorRestart()
	{
		kill = false;
	}
} // class
