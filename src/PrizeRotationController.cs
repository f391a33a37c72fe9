/*
 * Lets the player inspect a prize up close. EnableController reparents the prize under this object
 * and turns the component on. Update rotates the prize by touch or right-mouse drag while easing
 * it toward prizePosition and growing it to prizeSize times its base scale. DisableController
 * restores its angle and parent and eases it back. Update reads prize and originalParent, so
 * EnableController must run first; Awake keeps the component off until then.
 */
using System.Collections;
using UnityEngine;

public class PrizeRotationController : MonoBehaviour
{
	public Transform prizePosition;

	[Range(0,1)]
	public float rotationSensibility = 1f;
	public float prizeSize = 5f;
	public FreezeBlur blur;

	private float time;
	private Vector2 pressPosition;
	private GameObject prize;
	private Transform originalParent;
	private Vector3 originalAngle;
	private Vector3 originalPosition;
	private Vector3 originalScale;
	/// <summary>
	/// -100 means no finger is tracked; while one is tracked, touches from other fingers are
	/// skipped.
	/// </summary>
	private int fingerId = -100;

	void Awake ()
	{
		enabled = false;
	}

	void Update ()
	{
		foreach (Touch touch in Input.touches) {
			if (fingerId != -100 && fingerId != touch.fingerId)
				continue;
			switch (touch.phase) {
			case TouchPhase.Began :
				fingerId = touch.fingerId;
				pressPosition = touch.position;
				break;
			case TouchPhase.Moved :
				Vector2 dif = touch.position - pressPosition;
				pressPosition = touch.position;
				// With rotationSensibility 1, a drag over the full screen height turns the prize
				// 180 degrees about world X; at 0.5 half that distance is enough. Horizontal drags
				// turn it about world Y with the sign flipped.
				prize.transform.Rotate (dif.y / (Screen.height * rotationSensibility) * 180f, -dif.x / (Screen.width * rotationSensibility) * 180f, 0, Space.World);
				break;
			case TouchPhase.Ended :
			case TouchPhase.Canceled :
				fingerId = -100;
				break;
			}
		}

		if (GlobalConfig.IsPc) {
			if (Input.GetMouseButtonDown (1)) {
				pressPosition = Input.mousePosition;
			}

			if (Input.GetMouseButton (1)) {
				Vector2 dif = (Vector2)Input.mousePosition - pressPosition;
				pressPosition = (Vector2)Input.mousePosition;
				prize.transform.Rotate (dif.y / (Screen.height * rotationSensibility) * 180f, -dif.x / (Screen.width * rotationSensibility) * 180f, 0, Space.World);
			}
		}

		// time grows by 2 per second, so the move to prizePosition takes half a second.
		time = Mathf.Clamp01 (time + Time.deltaTime * 2f);
		prize.transform.position = Vector3.Lerp (originalParent.TransformPoint (originalPosition), prizePosition.position, time);
		// Maps the original local scale from the old parent's space into this object's space, so
		// at time 0 the prize keeps its former size.
		Vector3 baseScale = transform.InverseTransformVector (originalParent.TransformVector (originalScale));
		prize.transform.localScale = Vector3.Lerp (baseScale, baseScale * prizeSize, time);
	}

	public void EnableController(GameObject p)
	{
		prize = p;
		originalParent = prize.transform.parent;
		originalPosition = prize.transform.localPosition;
		originalScale = prize.transform.localScale;
		prize.transform.parent = gameObject.transform;
		// The angle is read after reparenting, so it is relative to this object; DisableController
		// restores it before reparenting back for the same reason.
		originalAngle = prize.transform.localEulerAngles;
		prize.GetComponent<UIButton> ().enabled = false;

		enabled = true;
		time = 0f;
		if (blur)
			blur.OnActivatorEnter ();
	}

	public void DisableController()
	{
		prize.transform.localEulerAngles = originalAngle;
		prize.transform.parent = originalParent;
		StartCoroutine (ReturnToPosition());

		enabled = false;
		prize.GetComponent<UIButton> ().enabled = true;
		if (blur)
			blur.OnActivatorEnter ();
	}

	private IEnumerator ReturnToPosition()
	{
		var t = prize.transform;
		Vector3 endPos = originalPosition;
		Vector3 startPos = t.localPosition;
		Vector3 endScale = originalScale;
		Vector3 startScale = t.localScale;
		float returnTime = 1f;
		while (returnTime > 0f)
		{
			yield return new WaitForEndOfFrame ();
			// returnTime falls by 4 per second, so the local position and scale return to their
			// originals in about a quarter of a second.
			returnTime = Mathf.Clamp01 (returnTime - Time.deltaTime * 4f);
			t.localPosition = Vector3.Lerp (endPos, startPos, returnTime);
			t.localScale = Vector3.Lerp (endScale, startScale, returnTime);
		}
	}
}
