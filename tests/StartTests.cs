/*
 * Boots the game and follows the active scene through the intro movie into the main scene. It then
 * checks that LoadingScreen.LoadLevel passes through the InterScene to another level but reloads
 * the active level directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : EngineTest
{
    [Fact]
    public void TheIntroPlaysThenTheMainSceneBecomesActive()
    {
        Game.Boot(prefsPath);
        Assert.Equal(Game.IntroScene, SceneManager.GetActiveScene().name);
        PlayMovie movie = Object.FindObjectOfType<PlayMovie>();

        // A movie frame steps once 1/24 s has passed, every third frame at 60 fps; at the 80th the
        // loading screen shows and the movie holds 3 seconds.
        Frames(235);
        Assert.False(movie.loadingScreen.activeSelf);
        Frames(10);
        Assert.True(movie.loadingScreen.activeSelf);
        Assert.Equal(Game.IntroScene, SceneManager.GetActiveScene().name);

        Frames(270);
        Assert.Equal(Game.MainScene, SceneManager.GetActiveScene().name);
        Assert.NotNull(Camera.main);
    }
}

public class LoadingScreenTests : EngineTest
{
    private List<string> LoadAndWatch(System.Action load)
    {
        Game.Register();
        // Build index 1 is the main scene and 0 is the intro, as the expected sequences show.
        SceneManager.LoadNow(1);
        Frames(60);
        Assert.False(LoadingScreen.instance.openPanel.activeSelf);
        load();
        List<string> seen = new List<string>();
        for (int i = 0; i < 120; i++)
        {
            Frames(1);
            string name = SceneManager.GetActiveScene().name;
            // A name is kept only when it differs from the last one kept, so the list gives the
            // order of scenes visited.
            if (seen.Count == 0 || seen[seen.Count - 1] != name)
                seen.Add(name);
        }
        return seen;
    }

    // By name or by build index, a level is loaded through the InterScene.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LoadLevelGoesThroughInterSceneToTheTarget(bool byName)
    {
        List<string> seen = LoadAndWatch(() =>
        {
            if (byName)
                LoadingScreen.instance.LoadLevel(Game.IntroScene);
            else
                LoadingScreen.instance.LoadLevel(0);
        });
        Assert.Equal(new[] { Game.MainScene, Game.InterSceneName, Game.IntroScene }, seen);
        Assert.Null(Object.FindObjectOfType<InterScene>());
    }

    [Fact]
    public void LoadingTheActiveLevelReloadsItWithoutInterScene()
    {
        LoadingScreen before = null;
        List<string> seen = LoadAndWatch(() => { before = LoadingScreen.instance; before.LoadLevel(1); });
        Assert.Equal(new[] { Game.MainScene }, seen);
        // The instance taken before the reload must now compare equal to null while a current
        // instance exists, so the reload replaced it.
        Assert.True(before == null);
        Assert.NotNull(LoadingScreen.instance);
    }
}
