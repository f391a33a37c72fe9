/*
 * Swings the main camera's parent object around a pivot to one of three preset yaw angles, used
 * for the play, character selection and machine views. Each public trigger stops any running swing
 * and starts a new coroutine. The coroutine waits three frames, then parents the camera's
 * container to the pivot. It then eases the pivot's Y rotation to the target over
 * transitionDuration seconds and unparents the container, so the camera keeps its final world
 * pose.
 */
using System.Collections;
using UnityEngine;

public class CameraRotateAround : MonoBehaviour
{
	public Transform container;
	public Transform cam;
	public Transform camContainer;

	//values for camera rotation
	public float yRotPlay;
	public float yRotCharSelection = -60f;
	public float yRotMachine = -120f;
	public float transitionDuration = 1f; 
	void Awake()
	{
		// The camera's parent is what gets re-parented and swung, so the main camera must have a
		// parent when this runs.
		cam = Camera.main.transform;
		camContainer = cam.parent;
	}

	[EditorButton]
	public void OnPlay()
	{
		StopAllCoroutines();
		// StopAllCoroutines first makes the newest request win, so two swings never fight over the
		// pivot's rotation.
		StartCoroutine (RotateTowards (yRotPlay));
	}
	[EditorButton]
	public void OnCharacterSelection()
	{
		StopAllCoroutines();
		StartCoroutine (RotateTowards (yRotCharSelection));
	}
	[EditorButton]
	public void OnMachine()
	{
		StopAllCoroutines();
		StartCoroutine (RotateTowards (yRotMachine));
	}
	IEnumerator RotateTowards(float yRot)
	{
		yield return null;
		yield return null;
		yield return null;
		if (container == null) 
		{
			// The pivot is created on first use at the world origin unless one was assigned in the
			// inspector.
			container = new GameObject ("Camera pivot").transform;
		}
		camContainer.SetParent (container);
		Vector3 rot = container.eulerAngles;
		// This folds the pivot's current yaw into the range -180..180 so the lerp takes the short
		// way toward negative targets; for example, 300 becomes -60, which is already at
		// yRotCharSelection.
		if (rot.y > 180f) 
		{
			rot.y -= 360;
		}
		else if (rot.y < -180f) 
		{
			rot.y += 360;
		}
		float currentTime = 0f;
		while (currentTime < 1f) 
		{
			yield return null;
			currentTime += Time.deltaTime / transitionDuration;
			// rot.y is overwritten each frame and used again as the start, so each step covers a
			// growing share of what is left and the motion eases out; with a 1 s duration at 60
			// fps, the first step covers about 1.7% of the gap.
			rot.y = Mathf.Lerp (rot.y, yRot, currentTime);
			container.eulerAngles = rot;
		}
		// Snapping to the exact target after the loop removes any remainder left by the eased
		// lerp.
		rot.y = yRot;
		container.eulerAngles = rot;
		camContainer.SetParent (null);
	}
}
