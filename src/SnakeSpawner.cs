/*
 * Drives a set of snake parts and lets a designer shape their path with two curves, curveY and
 * curveZ, over local x. Activation hands each part this spawner and enables it, and respawn
 * disables them all. In the editor, GeneratePoints builds one child handle per curve key, and
 * UpdateCurve, run from OnDrawGizmos, writes the dragged handles back into the curves, which are
 * then drawn as a yellow line.
 */
using UnityEngine;

public class SnakeSpawner : MonoBehaviour, IActivable, IRespawn
{
	public Transform start;
	public Transform end;

	public float snakeSpeed;
	public float snakeRotationSpeed;

	public AnimationCurve curveY;
	public AnimationCurve curveZ;
	public bool followCurveDirection = false;

	[Range(-10f, 10f)]
	public float gizmosStart = -1f;
	[Range(-10f, 10f)]
	public float gizmosEnd = 1f;
	public bool gizmos = false;

	public SnakePart[] snakeParts;

	private Transform zPoints;
	private Transform yPoints;

	protected void Awake()
	{
		// Copying x scale into z keeps the path's z extent scaled like its x; curve z values are
		// divided by this scale when placed as local positions.
		Vector3 sc = transform.localScale;
		sc.z = sc.x;
		transform.localScale = sc;

		Respawn.AddToRespawnList(this);
	}

	private void repositionHead()
	{
		foreach(SnakePart part in snakeParts)
		{
			part.spawner = this;
			part.enabled = true;
		}
	}

	public void OnRespawn()
	{
		foreach(SnakePart part in snakeParts)
		{
			part.enabled = false;
		}
	}

	public void GeneratePoints()
	{
		if(curveZ.keys.Length > 1)
		{
			if(zPoints) DestroyImmediate(zPoints.gameObject);
			GameObject pointInstance = new GameObject("Z Points");
			zPoints = pointInstance.transform;
			zPoints.parent = transform;
			zPoints.localPosition = Vector3.zero;
			zPoints.localRotation = Quaternion.identity;
			zPoints.localScale = Vector3.one;

			foreach(Keyframe key in curveZ.keys)
			{
				int index = System.Array.IndexOf(curveZ.keys, key);

				pointInstance = new GameObject("Point "+index);
				pointInstance.AddComponent<SphereGizmo>();
				Transform pointTransform = pointInstance.transform;
				pointTransform.parent = zPoints;
				pointTransform.localRotation = Quaternion.identity;

				Vector3 pos = Vector3.zero;
				pos.x = key.time;
				pos.y = curveY.Evaluate(key.time);
				// Dividing by z scale makes the handle land at the key's value once the
				// transform's scale is applied.
				pos.z = key.value / transform.localScale.z;
				pointTransform.localPosition = pos;
			}
		}
		if(curveY.keys.Length > 1)
		{
			if(yPoints) DestroyImmediate(yPoints.gameObject);
			GameObject pointInstance = new GameObject("Y Points");
			yPoints = pointInstance.transform;
			yPoints.parent = transform;
			yPoints.localPosition = Vector3.zero;
			yPoints.localRotation = Quaternion.identity;
			yPoints.localScale = Vector3.one;
			
			foreach(Keyframe key in curveY.keys)
			{
				int index = System.Array.IndexOf(curveY.keys, key);
				
				pointInstance = new GameObject("Point "+index);
				pointInstance.AddComponent<SphereGizmo>();
				Transform pointTransform = pointInstance.transform;
				pointTransform.parent = yPoints;
				pointTransform.localRotation = Quaternion.identity;
				
				Vector3 pos = Vector3.zero;
				pos.x = key.time;
				pos.y = curveY.Evaluate(key.time);
				pos.z = curveZ.Evaluate(key.time) / transform.localScale.z;
				pointTransform.localPosition = pos;
			}
		}
	}

	public void UpdateCurve()
	{
		if(zPoints)
		{
			int count = curveZ.length;
			Keyframe[] keys = curveZ.keys;
			// Child i must match key i, so after keys are added or removed the handles have to be
			// rebuilt with GeneratePoints.
			for(int i=0;i<count;i++)
			{
				Keyframe key = keys[i];
				Transform point = zPoints.GetChild(i);
				Vector3 pos = point.localPosition;

				float time = pos.x;
				// Clamping between the neighbouring keys' times keeps keys in order; with keys at
				// -1, 0 and 1, dragging the middle handle to x 1.4 leaves it at 1. The ends clamp
				// to -1 and 1.
				time = Mathf.Clamp(time, i > 0 ? keys[i-1].time : -1f, i < count-1 ? keys[i+1].time : 1f);
				key.time = time;

				pos.x = time;
				// Z handles set a key's time and value; their y is pinned to curveY.
				pos.y = curveY.Evaluate(time);

				float z = pos.z;
				z *= transform.localScale.z;
				key.value = z;
				curveZ.MoveKey(i, key);
				point.localPosition = pos;
			}
		}
		if(yPoints)
		{
			int count = curveY.length;
			Keyframe[] keys = curveY.keys;
			for(int i=0;i<count;i++)
			{
				Keyframe key = keys[i];
				Transform point = yPoints.GetChild(i);
				Vector3 pos = point.localPosition;

				float time = pos.x;
				time = Mathf.Clamp(time, i > 0 ? keys[i-1].time : -1f, i < count-1 ? keys[i+1].time : 1f);
				key.time = time;

				pos.x = time;
				// Y handles set a key's time and y; their z is pinned to curveZ.
				pos.z = curveZ.Evaluate(time) / transform.localScale.z;

				float y = pos.y;
				key.value = y;
				curveY.MoveKey(i, key);
				point.localPosition = pos;
			}
		}
	}

	private void OnDrawGizmos()
	{
		if(!gizmos) return;
		if(!start || !end) return;

		UpdateCurve();
		
		Vector3 lastWorld;
		Vector3 pos = start.localPosition;;
		float value = gizmosStart;
		// From -1 to 1 this gives steps of 0.01, and the loop bound of end plus one step lets the
		// last segment end near gizmosEnd.
		float step = (gizmosEnd - gizmosStart) / 200f;
		
		pos.y = curveY.Evaluate(gizmosStart);
		pos.z = curveZ.Evaluate(gizmosStart) / transform.localScale.z;
		Gizmos.color = Color.yellow;
		value += step;
		for(; value<gizmosEnd + step; value += step)
		{
			lastWorld = pos;
			
			pos.x = value;
			pos.y = curveY.Evaluate(value);
			pos.z = curveZ.Evaluate(value) / transform.localScale.z;

			Gizmos.DrawLine(transform.TransformPoint(lastWorld), transform.TransformPoint(pos));
		}
		
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(start.position, end.position);
	}

	public void OnActivatorEnter()
	{
		repositionHead();
	}

	public void OnActivatorRestart(){}
}
