/*
 * Adds up how far the player has moved right, and how far down while the player component is
 * disabled. Each frame it measures from this object's position and then moves this object up to
 * the player, so moving back or up is never counted again.
 */
using UnityEngine;

public class DistanceTraveled : MonoBehaviour {

	public Vector2 distance;

	PlayerDot playerState;

	Transform player {
		get {
			if (playerState == null)
				playerState = PlayerDot.instance;
			return playerState.transform;
		}
	}

	void Update () {
		Vector3 move = player.position - transform.position;
		move.x = Mathf.Clamp(move.x, 0, float.MaxValue);
		move.y = Mathf.Abs(Mathf.Clamp(move.y, float.MinValue, 0));
		distance.x += move.x;
		if (!playerState.enabled)
			distance.y += move.y;

		Vector3 pos = transform.position;
		if (player.position.x > transform.position.x)
			pos.x = player.position.x;
		if (!playerState.enabled) {
			if (player.position.y < transform.position.y)
				pos.y = player.position.y;
		}
		transform.position = pos;
	}
}
