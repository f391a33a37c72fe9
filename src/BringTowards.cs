/*
 * Each physics step while enabled, pulls bringTarget toward this object's position at speed per
 * second, and toward its rotation if rotate is set; activator events turn this on and off.
 */
using UnityEngine;

public class BringTowards : MonoBehaviour, IActivable
{
	public Transform bringTarget;
	public float speed;
	public bool rotate;
	public float rotationSpeed;
	
	private void FixedUpdate()
	{
		bringTarget.position = Vector3.MoveTowards(bringTarget.position, transform.position, speed * Time.deltaTime);
		
		if(rotate)
			bringTarget.rotation = Quaternion.RotateTowards(bringTarget.rotation, transform.rotation, Time.deltaTime * rotationSpeed);
	}

	public void OnActivatorEnter()
	{
		enabled = true;
	}
	public void OnActivatorRestart()
	{
		enabled = false;
	}
} // class
