/*
 * Teleports the player and camera rig by the offset from this trigger to loopPosition, keeping
 * both positions relative to it, and can hand the player a new platform.
 */
using UnityEngine;

public class LoopArea : MonoBehaviour {
	public Transform loopPosition;
	public Platform platform;
	void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.layer == Layers.Player)
		{
			Vector3 playerPos = loopPosition.position - (transform.position - PlayerDot.instance.transform.position);
			Vector3 camPos = loopPosition.position - (transform.position - Camera.main.transform.parent.position);
			PlayerDot.instance.transform.position = playerPos;
			Camera.main.transform.parent.position = camPos;

			if (platform)
			{
				PlayerDot.instance.platform = platform;
			}
		}
	}
}
