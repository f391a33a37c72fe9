/*
 * Shows its game object while a game runs and hides it when the game stops; pause and resume leave
 * it unchanged.
 */
using UnityEngine;

public class SetActiveOnGameStateChange : MonoBehaviour, IGameState
{
    void Awake()
    {
        GameState.AddListener(this);
    }

    public void OnGameStart()
    {
        gameObject.SetActive(true);
    }

    public void OnGameStop()
    {
        gameObject.SetActive(false);
    }

    public void OnGamePause()
    {
    }

    public void OnGameResume()
    {
    }
}
