/*
 * Receives game start, pause, resume and stop notifications.
 */
using UnityEngine;

public interface IGameState
{
	void OnGameStart();

	void OnGamePause();

	void OnGameResume();

	void OnGameStop();
}
