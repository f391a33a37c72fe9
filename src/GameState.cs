/*
 * Holds one game-wide phase (Stopped, Running or Paused) behind static methods and tells
 * registered IGameState listeners when it changes. Each static call reaches the single component
 * through the lazy instance property, which creates a GameObject for it when none exists in the
 * scene. Every transition first checks that the current phase allows it, and if not it logs the
 * phase and returns. Otherwise it sets the new phase before notifying listeners in registration
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

 public class GameState : MonoBehaviour  {

    private static GameState _instance;

    public enum GameStates {
        Stopped,
        Running,
        Paused
    }

    private List<IGameState> gameStateListeners;

    private GameStates state = GameStates.Stopped;

    /// <summary>
    /// Finds or creates the component on first use. Later calls return the cached reference until
    /// Unity destroys it, when the null check runs the lookup again.
    /// </summary>
    private static GameState instance {
        get {
            if (_instance == null) {
                GameState found = FindObjectOfType<GameState>();
                if (found == null) {
                    _instance = new GameObject("Game State").AddComponent<GameState>();
                    _instance.gameStateListeners = new List<IGameState>();
                } else
                    _instance = found;
            }
            return _instance;
        }
    }

    public static void AddListener(IGameState listener)
    {
        instance.gameStateListeners.Add(listener);
    }

    public static void StartGame()
    {
        // Only Stopped can start; from Running or Paused this logs the phase and changes nothing.
        if (instance.state != GameStates.Stopped)
        {
            print("Can't start, state: "+instance.state);
            return;
        }
        instance.state = GameStates.Running;

        for (int i= 0; i<instance.gameStateListeners.Count; i++)
        {
            IGameState listener = instance.gameStateListeners[i];
            // Equals is called instead of == because the variable is typed as the interface, and
            // this way a destroyed UnityEngine.Object still reports itself equal to null. Such
            // entries are removed and i is stepped back, so the listener that shifts into slot i
            // is not skipped.
            if (!listener.Equals(null))
                listener.OnGameStart();
            else
            {
                instance.gameStateListeners.RemoveAt(i);
                i--;
            }
        }
    }

    public static void StopGame()
    {
        // Unlike the other transitions, stop is accepted from both Running and Paused.
        if (instance.state == GameStates.Stopped)
        {
            print("Can't stop, state: "+instance.state);
            return;
        }
        instance.state = GameStates.Stopped;

        for (int i= 0; i<instance.gameStateListeners.Count; i++)
        {
            IGameState listener = instance.gameStateListeners[i];
            if (!listener.Equals(null))
                listener.OnGameStop();
            else
            {
                instance.gameStateListeners.RemoveAt(i);
                i--;
            }
        }
    }

    public static void PauseGame()
    {
        if (instance.state != GameStates.Running)
        {
            print("Can't pause, state: "+instance.state);
            return;
        }
        instance.state = GameStates.Paused;

        for (int i= 0; i<instance.gameStateListeners.Count; i++)
        {
            IGameState listener = instance.gameStateListeners[i];
            if (!listener.Equals(null))
                listener.OnGamePause();
            else
            {
                instance.gameStateListeners.RemoveAt(i);
                i--;
            }
        }
    }

    public static void ResumeGame()
    {
        if (instance.state != GameStates.Paused)
        {
            print("Can't resume, state: "+instance.state);
            return;
        }
        instance.state = GameStates.Running;

        for (int i= 0; i<instance.gameStateListeners.Count; i++)
        {
            IGameState listener = instance.gameStateListeners[i];
            if (!listener.Equals(null))
                listener.OnGameResume();
            else
            {
                instance.gameStateListeners.RemoveAt(i);
                i--;
            }
        }
    }

    public static bool isStopped
    {
        get {
            return instance.state == GameStates.Stopped;
        }
    }
}
