/*
 * Moves the camera rig along transitionPoints and then onto this transform, over the time span of
 * the speed curve. OnEnable sums the path length and angle and scales the speeds so the curve, at
 * its mean key value, covers them in that span. Update steps to the next point once within 0.1
 * units. When the curve's last key time has passed, the player is activated and the component
 * disables itself.
 */
using UnityEngine;

public class FollowerTime : MonoBehaviour {

	public Transform cameraContainer;
	public AnimationCurve curve;
	public Transform[] transitionPoints;

	private float baseDistance;
	private float baseRotation;
	private float baseTime;
	private float baseSpeed;
	private float moveSpeed;
	private float rotSpeed;
	
	private float currentTime;
	private int currentIndex;
	private Vector3 currentPosition;

	void Update()
	{
		if (currentTime >= baseTime)
		{
			PlayerDot.instance.activate = true;
			enabled = false;
		}
		else
		{
			if (currentIndex < transitionPoints.Length)
			{
				float dist = (cameraContainer.position - transitionPoints[currentIndex].position).magnitude;
				if (dist <= 0.1f)
				{
					currentIndex++;
					currentPosition = (currentIndex >= transitionPoints.Length) ? transform.position : transitionPoints[currentIndex].position;
				}
			}

			float vel = curve.Evaluate(currentTime);
			cameraContainer.position = Vector3.MoveTowards(cameraContainer.position, currentPosition, vel * moveSpeed * Time.deltaTime);
			vel = curve.Evaluate(currentTime);
			cameraContainer.rotation = Quaternion.RotateTowards(cameraContainer.rotation, transform.rotation, vel * rotSpeed * Time.deltaTime);
		}

		currentTime += Time.deltaTime;
	}

	void OnEnable()
	{
		currentIndex = 0;
		currentTime = 0f;
		// Needs at least one transition point, since index 0 and the last index are read.
		baseDistance = (cameraContainer.position - transitionPoints[0].position).magnitude;
		for (int i=0; i < transitionPoints.Length - 1; i++) //No va el ultimo
		{
			baseDistance += (transitionPoints[i].position - transitionPoints[i + 1].position).magnitude; //Suma distancia entre puntos de transiciones
		}
		baseDistance += (transitionPoints[transitionPoints.Length - 1].position - transform.position).magnitude;
		baseRotation = Quaternion.Angle(cameraContainer.rotation, transform.rotation);
		baseTime = curve.keys[curve.length - 1].time;
		baseSpeed = 0f;
		
		foreach (Keyframe k in curve.keys)
		{
			baseSpeed += k.value;
		}
		
		baseSpeed /= curve.keys.Length;

		currentPosition = transitionPoints[0].position;
		// A path of 20, last key at 4 s and mean key value 0.5 give moveSpeed 10.
		moveSpeed = baseDistance / baseTime / baseSpeed;
		rotSpeed = baseRotation / baseTime / baseSpeed;
	}
}
