/*
 * These tests drive GameState's static transitions against IGameState listeners that record each
 * call in order. A transition that does not fit the current state reaches no listener, and a
 * destroyed listener is skipped while later ones still hear.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameStateTests : EngineTest
{
    private class Listener : MonoBehaviour, IGameState
    {
        public readonly List<string> calls = new List<string>();

        public void OnGameStart() { calls.Add("start"); }
        public void OnGameStop() { calls.Add("stop"); }
        public void OnGamePause() { calls.Add("pause"); }
        public void OnGameResume() { calls.Add("resume"); }
    }

    [Fact]
    public void TransitionsReachListenersAndWrongOnesAreRefused()
    {
        Listener l = new GameObject("listener").AddComponent<Listener>();
        GameState.AddListener(l);

        // Before any start, pause, resume and stop are all refused.
        GameState.PauseGame();
        GameState.ResumeGame();
        GameState.StopGame();
        Assert.Empty(l.calls);

        GameState.StartGame();
        // Trace: the second start is refused while running, resume is refused while not paused,
        // and the second pause is refused while already paused.
        GameState.StartGame();
        GameState.ResumeGame();
        GameState.PauseGame();
        GameState.PauseGame();
        GameState.ResumeGame();
        GameState.PauseGame();
        GameState.StopGame();
        Assert.Equal(new[] { "start", "pause", "resume", "pause", "stop" }, l.calls);
        Assert.True(GameState.isStopped);
    }

    [Fact]
    public void DestroyedListenersAreDroppedAndTheNextOneStillHears()
    {
        Listener gone = new GameObject("gone").AddComponent<Listener>();
        Listener kept = new GameObject("kept").AddComponent<Listener>();
        GameState.AddListener(gone);
        GameState.AddListener(kept);
        Object.Destroy(gone.gameObject);
        // Destroy takes effect at the end of a frame, so one frame runs before the transitions.
        Frames(1);

        GameState.StartGame();
        GameState.StopGame();
        Assert.Empty(gone.calls);
        Assert.Equal(new[] { "start", "stop" }, kept.calls);
    }
}
