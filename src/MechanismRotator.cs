/*
 * Turns this object toward endRotation by rotarionSpeed degrees per second on each physics step.
 */
using UnityEngine;

public class MechanismRotator : MechanismBase {
	public Transform endRotation;
	public float rotarionSpeed = 5f;

	private void Awake()
	{
	}

	private void FixedUpdate()
	{
		transform.rotation = Quaternion.RotateTowards(transform.rotation, endRotation.rotation, Time.deltaTime * rotarionSpeed);
	}
}
