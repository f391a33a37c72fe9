/*
 * Each physics step while enabled, moves this object toward target at constant or growing speed;
 * activator events enable or disable it and reset the extra speed.
 */
using UnityEngine;

public class MoveTowards : MonoBehaviour, IActivable
{
	public Transform target;
	public float speed;
	public float acceleration;
	public bool constantSpeed = true;
	float currentSpeed;

	float Speed
	{
		get
		{
			if(constantSpeed) return speed;
			else
			{
				// Each read adds to currentSpeed, so it must be read once per step: speed 2,
				// acceleration 1 and 0.02 s steps give 3 after 50 steps.
				currentSpeed += Time.deltaTime * acceleration;
				return speed + currentSpeed;
			}
		}
	}

	void FixedUpdate()
	{
		transform.position = Vector3.MoveTowards(transform.position, target.position, Speed * Time.deltaTime);
	}

	public void OnActivatorEnter()
	{
		enabled = true;
		currentSpeed = 0;
	}
	public void OnActivatorRestart()
	{
		enabled = false;
		currentSpeed = 0;
	}
} // class
