using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The tutorial as a new player meets it: the main scene as the host builds it, a fresh PlayerPrefs file
// and a tap on Play.
public class TutorialTests : EngineTest
{
    private static TutorialPlayerController Tutorial
    {
        get { return PlayerDot.instance.GetComponent<TutorialPlayerController>(); }
    }

    private static GameObject[] Combos
    {
        get { return Object.FindObjectOfType<TutorialDisplayer>().combos; }
    }

    private static void Play()
    {
        Game.Register();
        SceneManager.LoadNow(1);
        Frames(1);
        Assert.True(Commands.Click("Play"));
        Assert.True(Until(() => !GameState.isStopped, 120));
    }

    // A prompt shows while its tween has faded it in.
    private static bool Shown(bool left)
    {
        GameObject prompt = (left ? Tutorial.leftAction : Tutorial.rightAction)[0].tweenTarget;
        return prompt.activeInHierarchy && prompt.GetComponent<UITexture>().alpha > 0.5f;
    }

    // Waits for the prompt of that side of the screen, then taps that side.
    private static void Answer(bool left)
    {
        Assert.True(Until(() => Shown(left), 600));
        Commands.Touch(left, true);
        Frames(2);
        Commands.Touch(left, false);
    }

    private static void Pass(int section, params bool[] taps)
    {
        Assert.True(Combos[section].activeSelf);
        foreach (bool left in taps)
            Answer(left);
        Assert.True(Until(() => !Combos[section].activeSelf, 900));
    }

    private static void PlayTutorial()
    {
        Pass(0, false);
        Pass(1, true);
        Pass(2, true, false);
        Pass(3, false, false);
        Pass(4, false, true);
        Tilt(5);
    }

    // Waits for the slow motion of the perspective prompt, then tilts the phone towards the player
    // until the section is passed.
    private static void Tilt(int section)
    {
        Assert.True(Combos[section].activeSelf);
        Assert.True(Until(() => Time.timeScale < 0.5f, 900));
        Commands.Run("tilt 0 0.5 -0.87");
        Assert.True(Until(() => !Combos[section].activeSelf, 900));
        Commands.Run("tilt 0 0 -1");
    }

    [Fact]
    public void TheTutorialIsPlayedFromStartToEnd()
    {
        Play();
        Assert.True(Tutorial.enabled);
        Assert.False(PlayerDot.instance.GetComponent<PlayerController>().enabled);
        Assert.Empty(Object.FindObjectsOfType<ModuleController>());
        PlayTutorial();

        Assert.False(GlobalConfig.Tutorial());
        Assert.True(Trollpants.CloudOnce.Achievements.PerformAllActions.IsUnlocked);
        Assert.False(Object.FindObjectOfType<TutorialDisplayer>().panel.activeSelf);
        Assert.False(Tutorial.enabled);
        Assert.True(PlayerDot.instance.GetComponent<PlayerController>().enabled);
        Assert.NotEmpty(Object.FindObjectsOfType<ModuleController>());
        // Time has come back from the prompts' slow motion to the run's first speed.
        Assert.Equal(0.9f, Time.timeScale, 2);
    }

    [Fact]
    public void AMissedPromptRepeatsItsSection()
    {
        Play();
        float end = Object.FindObjectOfType<LevelGenerator>().startPoint.position.x + Scenes.SectionLength;
        Assert.True(Until(() => Shown(false), 600));
        Assert.True(Until(() => !Shown(false), 10000));
        Assert.True(Until(() => Shown(false), 1000));
        Assert.True(PlayerDot.instance.transform.position.x > end);
        Assert.True(Combos[0].activeSelf);
        Pass(0, false);
    }

    [Fact]
    public void AFinishedTutorialDoesNotComeBackUntilItIsReset()
    {
        GlobalConfig.SaveTutorial(false);
        Restart();
        Play();
        Assert.False(Tutorial.enabled);
        Assert.True(PlayerDot.instance.GetComponent<PlayerController>().enabled);
        Assert.Empty(Object.FindObjectsOfType<TutorialController>());

        Restart();
        Game.Register();
        SceneManager.LoadNow(1);
        Frames(1);
        Assert.True(Commands.Click("Config"));
        Frames(30);
        Assert.True(Commands.Click("Reset Tutorial"));
        Frames(30);
        Assert.True(Commands.Click("Yes"));
        Frames(30);
        Assert.True(Commands.Click("Play"));
        Assert.True(Until(() => !GameState.isStopped, 120));
        Assert.True(Tutorial.enabled);
        Assert.True(Combos[0].activeSelf);
    }
}
