/*
 * Takes a move vector plus roll and jump flags for the player.
 */
using UnityEngine;

public interface IPlayerState
{
	void Move(Vector3 move, bool roll, bool jump);
}
