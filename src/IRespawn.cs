using UnityEngine;

/// <summary>
/// Components called back when a respawn happens.
/// </summary>
public interface IRespawn
{
	void OnRespawn();
}
