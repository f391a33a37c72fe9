/*
 * Enables or disables a set of mechanisms and a platform once OnActivate has been called a set
 * number of times.
 */
using UnityEngine;

public class MechanismDisabler : MonoBehaviour {
	public bool activateMechanism = false;
	public int activationsCount = 1;
	public MechanismBase[] mechanisms;

	public bool platformActivated = false;
	public Platform platform;

	int currentActivationsCount = 0;

	void Start()
	{
		if (platform)
		{
			platform.activated = platformActivated;
		}
	}

	public void OnActivate()
	{
		currentActivationsCount++;
		// Fires only on the exact matching call; later calls pass the count and do nothing, and a
		// count of zero never fires.
		if(currentActivationsCount == activationsCount)
		{
			if (activateMechanism)
				Enable();
			else
				Disable();
		}
	}

	private void Disable()
	{
		foreach (MechanismBase m in mechanisms)
		{
			m.enabled = false;
		}

		if (platform)
		{
			platform.activated = false;
		}
	}
	
	private void Enable()
	{
		foreach (MechanismBase m in mechanisms)
		{
			m.enabled = true;
		}

		if (platform)
		{
			platform.activated = true;
		}
	}
}
