/*
 * Plays the main scene through the RunTest helpers (StartRun, LoadMain, Until, Frames, Restart)
 * and checks the results through scene objects found by name and through static state such as
 * PlayerScore, CloudVariables and GameState. The death tests share one sequence: DieWith starts a
 * run that dies with a set coin balance, Offer waits for the revive buttons, and AssertRevivedAt
 * follows the respawn through to running again. Logged redirects Console.Out, so calls to the
 * leaderboard, analytics, ads and overlays are checked by the text they print. Tests that call
 * Restart and then LoadMain check that values set before are read back.
 */
using System;
using System.IO;
using Trollpants.CloudOnce;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// Score, coins, the death screen and its revives, pause, the run's end and the cloud, played in the main
// scene as the host builds it. Where a test needs points sooner than a run of its length gives, it
// counts more points per unit run (the score's inspector value).
public class ScoreTests : RunTest
{
    /// <summary>
    /// Looked up again on every access, so after LoadMain or Restart it reaches the PlayerScore
    /// that the scene holds at that moment.
    /// </summary>
    private static PlayerScore Score
    {
        get { return Object.FindObjectOfType<PlayerScore>(); }
    }

    private static RunnerDeathUIController Death
    {
        get { return Object.FindObjectOfType<RunnerDeathUIController>(); }
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so a panel that exists but is hidden counts as not
    /// shown.
    /// </summary>
    private static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// Throws if the label is inactive or has no UILabel, which fails the test at that line.
    /// </summary>
    private static string Text(string label)
    {
        return GameObject.Find(label).GetComponent<UILabel>().text;
    }

    // A run without auto jump falls at the first gap, with the points of the distance run.
    private static void DieWith(int coins, float unitsToPoints = 0.2f)
    {
        StartRun(() =>
        {
            GlobalConfig.SaveAutoJump(false);
            CloudVariables.Coins = coins;
        });
        // Set only after StartRun has returned; every caller here keeps the default of 0.2.
        Score.unitsToPointsInX = unitsToPoints;
        // Player.activate turning false marks the death, and the death screen must be up by then.
        Assert.True(Until(() => !Player.activate, 600));
        Assert.True(Shown("Death Screen"));
    }

    // The revive buttons show once the hearts have played.
    private static void Offer()
    {
        Assert.True(Until(() => Shown("Revive With Coins"), 300));
        // The extra 30 frames let the buttons settle, so a following click lands on an active
        // button.
        Frames(30);
    }

    private static Vector3 LastCheckPoint()
    {
        // Compares positions exactly against Respawn.initialPosition; if no CheckPoint matches,
        // Array.Find returns null and the .transform access throws. It must be read after the
        // death and before the revive.
        return Array.Find(Object.FindObjectsOfType<CheckPoint>(), c => c.transform.position == Respawn.initialPosition).transform.position;
    }

    // After a revive the player stands at the last checkpoint, the camera comes back to it, and the
    // countdown gives the player back its run.
    private static void AssertRevivedAt(Vector3 checkPoint)
    {
        // Right after the revive the player sits exactly on the checkpoint and stays inactive; two
        // frames later x is unchanged and the countdown reads "2".
        Assert.Equal(checkPoint, Player.transform.position);
        Assert.False(Player.activate);
        Frames(2);
        Assert.Equal(checkPoint.x, Player.transform.position.x);
        Assert.Equal("2", Text("Revive Timer Label"));
        Transform rig = Camera.main.transform.parent;
        // The camera's parent rig must lead the player by 2 to 6 units in x.
        Assert.InRange(rig.position.x - Player.transform.position.x, 2f, 6f);
        Assert.True(Until(() => Player.activate, 200));
        Assert.False(Shown("Death Screen"));
        // The player must get more than 2 units past the checkpoint, which proves the run goes on
        // from there.
        Assert.True(Until(() => Player.transform.position.x > checkPoint.x + 2f, 200));
    }

    private static string Logged(Action act)
    {
        // The writer is restored in finally, so an assertion failing inside act does not leave
        // later output redirected; only what act writes is returned.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void TheScoreFollowsTheDistanceAndItsStepsRaiseTheSpeed()
    {
        // Difficulty 2 is both unlocked and saved, so the run starts at Speed 2 with a timeScale
        // of 1.1, and the next step to Speed 3 brings 1.2 at roughly 300 to 310 points.
        StartRun(() =>
        {
            CloudVariables.UnlockedDifficulty = 2;
            GlobalConfig.SaveDifficulty(2);
            CloudVariables.HighScore = 400;
        });
        Score.unitsToPointsInX = 0.1f;
        Assert.Equal(2, PlayerScore.Speed);
        Assert.Equal(1.1f, Time.timeScale);
        Assert.True(Until(() => PlayerScore.Speed == 3, 1500));
        Assert.InRange(PlayerScore.Score, 300f, 310f);
        // The Distance label shows the score truncated to an int, so 305.7 shows as "305".
        Assert.Equal(((int)PlayerScore.Score).ToString(), Text("Distance"));
        Assert.Equal(1.2f, Time.timeScale);
        Assert.True(Achievements.UnlockAllDifficulties.IsUnlocked);
        // The best-score marker stands where the best distance will be reached.
        Transform marker = Score.maxDistanceTransform;
        Assert.True(Until(() => marker.gameObject.activeSelf, 600));
        Assert.InRange(PlayerScore.Score, 385f, 400f);
        Assert.Equal("400", Score.maxScoreText.text);
        // The marker leads the player by the missing points times 0.1: at a score of 390 it stands
        // 1 unit ahead. Once the score passes 400, the player must be within 0.5 of where the
        // marker stood.
        Assert.Equal(Player.transform.position.x + (400f - PlayerScore.Score) * 0.1f, marker.position.x, 2);
        float at = marker.position.x;
        Assert.True(Until(() => PlayerScore.Score > 400f, 300));
        Assert.InRange(Player.transform.position.x - at, -0.5f, 0.5f);
    }

    [Fact]
    public void TheDifficultyButtonCyclesTheUnlockedOnesAndIsKept()
    {
        // With UnlockedDifficulty 2 there are three levels, and the label shows the stored value
        // plus one. Clicks go 1, 2, 3 and wrap to 1; while the label reads "3" the stored value is
        // 2.
        LoadMain(() => CloudVariables.UnlockedDifficulty = 2);
        Assert.Equal("1", Text("Difficulty Label"));
        Commands.Click("Difficulty");
        Assert.Equal("2", Text("Difficulty Label"));
        Commands.Click("Difficulty");
        Assert.Equal("3", Text("Difficulty Label"));
        Assert.Equal(2, GlobalConfig.GetDifficulty());
        Commands.Click("Difficulty");
        Assert.Equal("1", Text("Difficulty Label"));
        Commands.Click("Difficulty");
        // The fifth click leaves label "2", which is Speed 1, and that choice is the one expected
        // after the restart.
        Assert.Equal(1, PlayerScore.Speed);

        Restart();
        LoadMain();
        Assert.Equal("2", Text("Difficulty Label"));
        Commands.Click("Play");
        Assert.True(Until(() => !GameState.isStopped, 120));
        // Difficulty 1 runs at a timeScale of 1.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ACoinCountsOnEveryCoinLabelAndIsSaved()
    {
        // Starting from 9 coins, the first coin must reach 10 on the HUD, on prizeTexts[1] and on
        // the percentage text.
        StartRun(() => CloudVariables.Coins = 9);
        Assert.Equal("9", Text("Coins"));
        Assert.True(Until(() => Score.prize == 10, 2000));
        Assert.Equal("10", Text("Coins"));
        Assert.Equal("10", Score.prizeTexts[1].text);
        Assert.Equal("10", Score.prizePercentageText.text);
        Assert.True(GameObject.Find("PrizeSoundPrefab(Clone)").GetComponent<AudioSource>().isPlaying);
        // Outside the tutorial, the first coin brings no coin hint.
        Assert.False(Shown("Coins Help"));
        // The saved prefs file must hold the CloudOnce.Coins key, and after Restart the balance of
        // 10 is read back.
        Assert.Contains("\"CloudOnce.Coins\"", File.ReadAllText(prefsPath));
        Restart();
        Assert.Equal(10, CloudVariables.Coins);
    }

    // A picked-up coin's graphic goes back to the pool and comes out of it again glowing, without its
    // pickup burst, even for a coin that draws the small form.
    [Fact]
    public void APickedUpCoinsGraphicComesBackFresh()
    {
        StartRun();
        Assert.True(Until(() => Score.prize == 1, 2000));
        // The picked-up coin is the one whose collider is disabled; its graphic is the
        // PrizeSettings at the exact same position.
        RunnerTreasure coin = Array.Find(Object.FindObjectsOfType<RunnerTreasure>(), c => !c.GetComponent<BoxCollider>().enabled);
        PrizeSettings graphic = Array.Find(Object.FindObjectsOfType<PrizeSettings>(), g => g.transform.position == coin.transform.position);
        Assert.False(graphic.particlesToOffEmision[0].emission.enabled);
        Assert.True(graphic.particlesToOnEmision[0].activeSelf);
        Assert.True(Until(() => !graphic.gameObject.activeSelf, 60));
        // With appearChance at 0, OnRespawn must still bring the graphic back with its glow
        // emission on and its burst object off.
        coin.appearChance = 0f;
        coin.OnRespawn();
        Assert.True(graphic.gameObject.activeSelf);
        Assert.True(graphic.particlesToOffEmision[0].emission.enabled);
        Assert.False(graphic.particlesToOnEmision[0].activeSelf);
    }

    // The coin achievement rises by 0.1 for each coin, stored at the run's end.
    [Fact]
    public void EachCoinRaisesTheCoinAchievement()
    {
        StartRun();
        PlayerScore.IncreasePrize();
        PlayerScore.IncreasePrize();
        GameState.StopGame();
        // Two coins at 0.1 each give 0.2, compared to six decimals, and it becomes visible only
        // after StopGame.
        Assert.Equal(0.2, Achievements.Pick1000Treasures.Progress, 6);
    }

    // The fall shaft alone: its traps lay coins down the open lanes, and falling through one counts it.
    [Fact]
    public void TheCoinsTheFallTrapsLayAreCollected()
    {
        PlayFalls();
        Assert.True(Until(() => !GameState.isStopped, 120));
        // The fall traps lay exactly eight Fall Coin clones; after the first prize only one of
        // them has its collider turned off.
        RunnerTreasure[] laid = Array.FindAll(Object.FindObjectsOfType<RunnerTreasure>(), c => c.name == "Fall Coin(Clone)");
        Assert.Equal(8, laid.Length);
        Assert.True(Until(() => Score.prize == 1, 400));
        Assert.Equal("Fall", State);
        Assert.Single(laid, c => !c.GetComponent<BoxCollider>().enabled);
        Assert.Equal("1", Text("Coins"));
        Assert.Equal(1, CloudVariables.Coins);
    }

    [Fact]
    public void ARevivePaidWithCoinsGoesOnFromTheLastCheckPoint()
    {
        // A start of 200 coins covers the 150 price once: the balance drops to 50, both in
        // CloudVariables and on the label, and lifes goes from 2 to 1.
        DieWith(200);
        // Time stands still while the revive is offered.
        Assert.Equal(0f, Time.timeScale);
        Vector3 checkPoint = LastCheckPoint();
        Offer();
        Assert.True(GameObject.Find("Revive With Coins").GetComponent<UIButton>().isEnabled);
        int coins = CloudVariables.Coins;
        Commands.Click("Revive With Coins");
        Assert.Equal(coins - 150, CloudVariables.Coins);
        Assert.Equal((coins - 150).ToString(), Text("Coins"));
        Assert.Equal(1, Death.lifes);
        AssertRevivedAt(checkPoint);
        // After the revive, time runs again at the speed of the current difficulty step.
        Assert.Equal(Score.speeds[PlayerScore.Speed], Time.timeScale);
    }

    [Fact]
    public void ARewardedAdRevivesForFree()
    {
        DieWith(0);
        int coins = CloudVariables.Coins;
        Vector3 checkPoint = LastCheckPoint();
        Offer();
        // With no coins the coin button is disabled, so the ad is the only way left to revive.
        Assert.False(GameObject.Find("Revive With Coins").GetComponent<UIButton>().isEnabled);
        string log = Logged(() => Commands.Click("Revive With Ad"));
        Assert.Contains("Advertisement: showing video", log);
        Assert.Contains("respawn {With Ad: True}", log);
        Assert.Equal(coins, CloudVariables.Coins);
        AssertRevivedAt(checkPoint);
    }

    // A video that fails to show leaves the offer as it was: the player waits, and Give Up ends the run.
    [Fact]
    public void AFailedAdLeavesTheOfferUp()
    {
        DieWith(0);
        Offer();
        // The static fails flag makes the next video fail, so after the click the player must stay
        // inactive.
        UnityEngine.Advertisements.Advertisement.fails = true;
        Commands.Click("Revive With Ad");
        Frames(2);
        Assert.False(Player.activate);
        Commands.Click("Give Up");
        Assert.True(Until(() => GameState.isStopped, 200));
    }

    [Fact]
    public void WhenTheOffersCountdownRunsOutTheRunStops()
    {
        DieWith(200);
        int coins = CloudVariables.Coins;
        Offer();
        // The offer's countdown must not run out within the first 200 frames after Offer, but it
        // must within the next 200; the coins stay untouched.
        Frames(200);
        Assert.False(GameState.isStopped);
        Assert.True(Until(() => GameState.isStopped, 200));
        Assert.True(Shown("Prize Screen"));
        Assert.Equal(coins, CloudVariables.Coins);
    }

    [Fact]
    public void PauseResetPerspectiveAndRestartWithTheAlert()
    {
        StartRun();
        AcelerometerCameraController tilt = Camera.main.GetComponent<AcelerometerCameraController>();
        Commands.Click("Pause");
        Assert.True(Shown("Pause Menu"));
        // After Reset Perspective, originCoordinates.forward must match the acceleration (0.3,
        // -0.5, -0.8) normalized and taken into the parent's space, within 1e-4.
        Input.acceleration = new Vector3(0.3f, -0.5f, -0.8f);
        Commands.Click("Reset Perspective");
        Vector3 neutral = tilt.originCoordinates.parent.TransformDirection(Input.acceleration).normalized;
        Assert.True((tilt.originCoordinates.forward - neutral).magnitude < 1e-4f);
        // Reset Perspective also starts the resume countdown from "3"; time must run again within
        // 300 frames.
        Assert.Equal("3", Text("Resume Timer Label"));
        Assert.True(Until(() => Time.timeScale > 0f, 300));
        Assert.False(Shown("Pause Menu"));

        Commands.Click("Pause");
        Frames(30);
        Commands.Click("Restart");
        Frames(30);
        // Restart opens the alert in place of the pause menu, and No brings the pause menu back.
        Assert.True(Shown("RestartLevel Alert"));
        Assert.False(Shown("Pause Menu"));
        Commands.Click("No");
        Frames(30);
        Assert.False(Shown("RestartLevel Alert"));
        Assert.True(Shown("Pause Menu"));
        Commands.Click("Restart");
        Frames(30);
        Commands.Click("Yes");
        Frames(2);
        // Yes ends the run at once, shows the main menu and puts the player back at x = -50.
        Assert.True(GameState.isStopped);
        Assert.True(Shown("Main Menu"));
        Assert.Equal(-50f, Player.transform.position.x, 2);
    }

    [Fact]
    public void StoppingARunReportsTheScoreAndOpensThePrizeScreen()
    {
        // The capture spans StartRun as well, so every line printed during the run is included.
        string log = Logged(() =>
        {
            StartRun(() => GlobalConfig.SaveAutoJump(false));
            Assert.True(Until(() => GameState.isStopped, 900));
        });
        int score = (int)PlayerScore.Score;
        Assert.InRange(score, 1, 49);
        // The trailing comma pins the whole number, so a score of 12 does not match a line reading
        // 123.
        Assert.Contains("Leaderboard Score: submitted " + score + ",", log);
        Assert.Contains("Analytics: runEnd {model: Mayan1, score: " + score + ",", log);
        // The truncated score must match the high score and the final score label as well.
        Assert.Equal(score, CloudVariables.HighScore);
        Assert.Equal(score.ToString(), Text("Final Score Label"));
        Assert.True(Shown("Prize Screen"));
        Assert.True(Shown("Death Screen"));
        Frames(60);
        Commands.Click("Back To Main");
        Frames(60);
        Assert.True(Shown("Main Menu"));
        Assert.False(Shown("Prize Screen"));
        Assert.False(Shown("Death Screen"));
    }

    [Fact]
    public void TheCloudButtonsAndTheAutoLoginChoice()
    {
        // Sign-in is on by default, and Disconnect makes the Leaderboards button print nothing.
        LoadMain(() =>
        {
            CloudVariables.Coins = 42;
            CloudVariables.HighScore = 7;
        });
        Assert.True(Cloud.IsSignedIn);
        Assert.False(Shown("Connect"));
        Assert.Contains("leaderboard overlay", Logged(() => Commands.Click("Leaderboards")));
        Assert.Contains("achievements overlay", Logged(() => Commands.Click("Achievements")));
        Commands.Click("Disconnect");
        Assert.False(Cloud.IsSignedIn);
        Assert.True(Shown("Connect"));
        Assert.Empty(Logged(() => Commands.Click("Leaderboards")));

        Restart();
        LoadMain();
        // After a restart the player stays signed out, yet the coins (42) and the best score (7)
        // are still read back.
        Assert.False(Cloud.IsSignedIn);
        Assert.Equal("42", Score.prizeTexts[0].text);
        Assert.Equal(7, Score.bestScore);
        Commands.Click("Connect");
        Assert.True(Cloud.IsSignedIn);
        Assert.False(Shown("Connect"));
        Assert.True(GameObject.Find("Achievements").GetComponent<UIButton>().isEnabled);
        Restart();
        LoadMain();
        // Connect turns sign-in back on, and that choice survives another restart.
        Assert.True(Cloud.IsSignedIn);
    }

    // In the tutorial's run the HUD parts are hidden; the distance comes with its hint when the tutorial
    // ends, the coins with theirs at the first coin.
    [Fact]
    public void TheTutorialRunShowsTheDistanceAndCoinHints()
    {
        StartRun(() => GlobalConfig.SaveTutorial(true));
        Assert.False(Shown("Distance HUD"));
        Assert.False(Shown("Coins HUD"));
        TutorialPlayerController tutorial = Player.GetComponent<TutorialPlayerController>();
        // The tutorial expects eight taps in this order, with true meaning the left action. Each
        // prompt is awaited until its texture is over half visible, then tapped, then awaited
        // until it fades or hides.
        foreach (bool left in new[] { false, true, true, false, false, false, false, true })
        {
            GameObject prompt = (left ? tutorial.leftAction : tutorial.rightAction)[0].tweenTarget;
            Assert.True(Until(() => prompt.activeInHierarchy && prompt.GetComponent<UITexture>().alpha > 0.5f, 900));
            Tap(left);
            Assert.True(Until(() => !prompt.activeInHierarchy || prompt.GetComponent<UITexture>().alpha <= 0.5f, 900));
        }
        // The tutorial then slows time below 0.5 until a tilt is given.
        Assert.True(Until(() => Time.timeScale < 0.5f, 900));
        Commands.Run("tilt 0 0.5 -0.87");
        Assert.True(Until(() => !GlobalConfig.Tutorial(), 900));
        Assert.True(Shown("Distance HUD"));
        Assert.True(Shown("Distance Help"));
        Assert.False(Shown("Coins HUD"));
        Assert.True(Until(() => Shown("Coins Help"), 2000));
        Assert.True(Shown("Coins HUD"));
        Assert.True(Until(() => !Shown("Coins Help") && !Shown("Distance Help"), 400));
        Assert.True(Shown("Distance HUD"));
    }

    [Fact]
    public void ReviveIsRefusedWithoutCoins()
    {
        // 100 coins are below the 150 price, so the click changes nothing: the coins stay, the
        // player stays inactive and lifes stays at 2. Give Up then stops the run at once.
        DieWith(100);
        int coins = CloudVariables.Coins;
        Offer();
        Commands.Click("Revive With Coins");
        Frames(5);
        Assert.Equal(coins, CloudVariables.Coins);
        Assert.False(Player.activate);
        Assert.Equal(2, Death.lifes);
        Commands.Click("Give Up");
        Assert.True(GameState.isStopped);
        Assert.True(Shown("Prize Screen"));
    }

    [Fact]
    public void OnceTheLivesAreUsedUpADeathEndsTheRun()
    {
        // Two paid revives at 150 each leave 200 of the 500 coins; coins picked up on the way
        // allow up to 210.
        DieWith(500);
        for (int life = 2; life > 0; life--)
        {
            Assert.Equal(life, Death.lifes);
            Offer();
            Commands.Click("Revive With Coins");
            Assert.True(Until(() => Player.activate, 300));
            Assert.True(Until(() => !Player.activate, 1500));
        }
        Assert.Equal(0, Death.lifes);
        // With lifes at 0 the next death offers no revive and stops the run.
        Assert.False(Until(() => Shown("Revive With Coins"), 250));
        Assert.True(GameState.isStopped);
        Assert.InRange(CloudVariables.Coins, 200, 210);
    }

    [Fact]
    public void TheNextDifficultyUnlocksAtItsPoints()
    {
        StartRun();
        // At one point per unit, the loop keeps the last score seen at Speed 0, so the step to
        // Speed 1 must come exactly when the score crosses 50.
        Score.unitsToPointsInX = 1f;
        float before = 0f;
        Assert.True(Until(() =>
        {
            if (PlayerScore.Speed == 0)
                before = PlayerScore.Score;
            return PlayerScore.Speed == 1;
        }, 1500));
        Assert.True(before < 50f && PlayerScore.Score >= 50f);
        Assert.Equal(1, CloudVariables.UnlockedDifficulty);
        // Difficulty 1 keeps a timeScale of 1 and does not yet unlock every difficulty.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Achievements.UnlockAllDifficulties.IsUnlocked);
    }

    [Fact]
    public void PauseFreezesTimeAndResumeRestoresIt()
    {
        StartRun();
        Frames(30);
        // Time.time, timeScale and the position are taken before the pause, to be compared while
        // paused and after it.
        float scale = Time.timeScale, time = Time.time;
        Vector3 at = Player.transform.position;
        Commands.Click("Pause");
        Frames(120);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(time, Time.time);
        Assert.Equal(at, Player.transform.position);
        Commands.Click("Resume");
        // 61 frames after Resume the countdown reads "2" and time is still stopped; within 130
        // more frames the old timeScale comes back exactly.
        Frames(61);
        Assert.Equal("2", Text("Resume Timer Label"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Until(() => Time.timeScale > 0f, 130));
        Assert.Equal(scale, Time.timeScale);
        Frames(30);
        Assert.True(Player.transform.position.x > at.x);
    }

    // A long run that is given up, then a short one from the menu again: the best stays the first.
    [Fact]
    public void TheHighScoreIsNeverLowered()
    {
        DieWith(0);
        Offer();
        Commands.Click("Give Up");
        // The first run, given up, sets the best score to its own score.
        int best = (int)PlayerScore.Score;
        Assert.Equal(best, Score.bestScore);
        Frames(60);
        Commands.Click("Back To Main");
        Frames(60);
        // The second run, with unitsToPointsInX at 10 and no revive taken, must end with a lower
        // score while bestScore keeps the first.
        Score.unitsToPointsInX = 10f;
        Commands.Click("Play");
        Assert.True(Until(() => !GameState.isStopped, 120));
        Assert.True(Until(() => GameState.isStopped, 900));
        Assert.True(PlayerScore.Score < best);
        Assert.Equal(best, Score.bestScore);
    }

    // On the prize screen, Prize Characters takes the prize and death screens away, as Back To Main does.
    [Fact]
    public void ThePrizeAndDeathScreensLeaveForTheCharacters()
    {
        DieWith(0);
        Offer();
        Commands.Click("Give Up");
        Frames(60);
        // Prize Characters must open the character select within 300 frames and close both
        // screens.
        Commands.Click("Prize Characters");
        Assert.True(Until(() => Shown("Select"), 300));
        Frames(30);
        Assert.False(Shown("Prize Screen"));
        Assert.False(Shown("Death Screen"));
    }
}
