/*
 * Scales the player's speed by velocityMultiplier while the player is inside this trigger, then
 * asks for the Default speed on exit.
 */
using UnityEngine;

public class PlayerStopper : MonoBehaviour
{
	public float velocityMultiplier;
	private PlayerDot player;

	private void Start()
	{
		player = PlayerDot.instance;
	}

	private void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.layer == Layers.Player)
		{
			player.SetSpeed(PlayerDot.SpeedValue.Custom, player.MoveSpeedMultiplier * velocityMultiplier);
		}
	}

	private void OnTriggerExit(Collider c)
	{
		if(c.gameObject.layer == Layers.Player)
		{
			player.SetSpeed(PlayerDot.SpeedValue.Default, 1f);
		}
	}
}
