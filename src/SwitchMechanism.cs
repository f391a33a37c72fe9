/*
 * A trigger switch that drives another mechanism to its end by holding that mechanism's isGrabbed
 * flag. While activated it moves the piece toward its end, where the piece's own grabbed clamping
 * applies, and releasing the flag lets the piece return.
 */
using UnityEngine;

public class SwitchMechanism : MechanismBase {

	public Mechanism otherMechanism;
	public bool deactivateOnExit = false;
	public bool deactivateAtEnd = false;
	public bool activatorOnly = false;
	public MechanismDisabler disableMechanism;
	public float activateMechanismSpeed = 5f;

	public bool activated
	{
		get
		{
			return (otherMechanism) ? otherMechanism.isGrabbed : false;
		}
		set
		{
			if(otherMechanism)
				otherMechanism.isGrabbed = value;
		}
	}

	private void FixedUpdate()
	{
		if (activated)
		{
			otherMechanism.transform.position = Vector3.MoveTowards(otherMechanism.transform.position, otherMechanism.endPosition, activateMechanismSpeed * Time.deltaTime);

			if (deactivateAtEnd)
			{
				// Releasing here hands the piece to its own return-to-start logic.
				if ((otherMechanism.transform.position - otherMechanism.endPosition).magnitude < 0.1f)
				{
					activated = false;
				}
			}
		}
	}

	private void OnTriggerEnter(Collider c)
	{
		if ((c.gameObject.layer == Layers.Player && !activatorOnly) || (c.gameObject.layer == Layers.Activator))
		{
			activated = true;
		    
			// The disabler is told on every qualifying entry, not only the first.
			if (disableMechanism)
			{
				disableMechanism.OnActivate();
			}
		}
	}

	private void OnTriggerExit(Collider c)
	{
		if (deactivateOnExit)
		{
			if ((c.gameObject.layer == Layers.Player && !activatorOnly) || (c.gameObject.layer == Layers.Activator))
			{
				activated = false;
			}
		}
	}
}
