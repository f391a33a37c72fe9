/*
 * Moves an object along a path set by its spawner: each frame it steps forward on the spawner's
 * local x axis, takes y and z from the spawner's curves at the current x, can ease its rotation
 * toward that point, and disables itself once past the end marker. Nothing moves until the spawner
 * property is set.
 */
using UnityEngine;

public class SnakePart : MonoBehaviour {

	float movSpeed;
	float rotSpeed;
	SnakeSpawner _spawner;
	AnimationCurve curveY, curveZ;

	public SnakeSpawner spawner
	{
		set
		{
			// Dividing by the x scale makes a local step equal snakeSpeed in world units.
			movSpeed = value.snakeSpeed / Mathf.Abs(value.transform.localScale.x);
			rotSpeed = value.snakeRotationSpeed;
			curveY = value.curveY;
			curveZ = value.curveZ;
			_spawner = value;
		}
	}
	Vector3 position
	{
		get
		{
			return _spawner.transform.InverseTransformPoint(transform.position);
		}
		set
		{
			transform.position = _spawner.transform.TransformPoint (value);
		}
	}
	void LateUpdate ()
	{
		if (!_spawner)
			return;
	
		Vector3 pos = position;
		float mov = movSpeed * Time.deltaTime;
		Vector3 target = pos + Vector3.right * mov;
		target.y = curveY.Evaluate (pos.x);
		target.z = curveZ.Evaluate (pos.x) / _spawner.transform.localScale.z;
		// Turns the local step back into world distance for MoveTowards.
		mov *= Mathf.Abs(_spawner.transform.localScale.x);
		target = _spawner.transform.TransformPoint (target);
		Vector3 newPos = Vector3.MoveTowards (transform.position, target, mov);

		if(_spawner.followCurveDirection && mov!=0)
		{
			Vector3 targetDir = target - transform.position;
			transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (targetDir), rotSpeed * Time.deltaTime);
		}

		transform.position = newPos;


		TryDespawn ();
	}

	void TryDespawn()
	{
		if (position.x > _spawner.end.localPosition.x) {
			enabled = false;
		}
	}
}
