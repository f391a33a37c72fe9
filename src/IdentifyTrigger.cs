/*
 * Reports player entry (true) and exit (false) to the single ITriggerIdentifier given by
 * AddTriggerIdentifier, which must be set before the player arrives.
 */
using UnityEngine;

public class IdentifyTrigger : MonoBehaviour
{
	protected ITriggerIdentifier identifier;
	
	public void AddTriggerIdentifier(ITriggerIdentifier i)
	{
		identifier = i;
	}
	
	private void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.layer == Layers.Player)
		{
			identifier.Identify(this, true);
		}
	}
	
	private void OnTriggerExit(Collider c)
	{
		if(c.gameObject.layer == Layers.Player)
		{
			identifier.Identify(this, false);
		}
	}
} // class
