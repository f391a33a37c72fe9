using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The main scene as the host builds it, with the tutorial done: the run starts from the Play button. The
// sector deals only the modules of the player's moves and obstacles: a player who only runs would die
// in the trap modules, which have tests of their own.
public abstract class RunTest : EngineTest
{
    protected static PlayerDot Player
    {
        get { return PlayerDot.instance; }
    }

    // The enabled state component of the player, the one PlayerController moves; none for the step
    // between a state that turned itself off and the controller's next one.
    protected static string State
    {
        get
        {
            MonoBehaviour state = Array.Find(Player.GetComponents<MonoBehaviour>(), s => s is IPlayerState && s.enabled);
            return state == null ? "none" : state.GetType().Name;
        }
    }

    protected static void LoadMain(Action prefs = null)
    {
        GlobalConfig.SaveTutorial(false);
        if (prefs != null)
            prefs();
        Game.Register();
        SceneManager.LoadNow(1);
        SectorController sector = Object.FindObjectOfType<LevelGenerator>().sector;
        sector.moduleGroups = Array.FindAll(sector.moduleGroups, g => g.name == "Moves" || g.name == "Obstacles");
        Frames(1);
    }

    // The main scene whose sector deals only the fall shaft, and a tap on Play.
    protected static void PlayFalls()
    {
        GlobalConfig.SaveTutorial(false);
        Game.Register();
        SceneManager.LoadNow(1);
        SectorController sector = Object.FindObjectOfType<LevelGenerator>().sector;
        ModuleSeed falls = Array.Find(sector.moduleGroups, g => g.name == "Falls");
        sector.moduleGroups = new[] { falls, falls };
        Frames(1);
        Commands.Click("Play");
    }

    // A tap on Play; the run starts once the capsule has opened, and the scripts it enables start.
    protected static void StartRun(Action prefs = null)
    {
        LoadMain(prefs);
        Assert.True(Commands.Click("Play"));
        Assert.True(Until(() => !GameState.isStopped, 120));
        Frames(1);
    }

    // A finger down on one half of the screen for a few frames, then up.
    protected static void Tap(bool left)
    {
        Commands.Touch(left, true);
        Frames(2);
        Commands.Touch(left, false);
    }

    protected static Platform SpawnPlatform()
    {
        return GameObject.Find("Spawn Area").GetComponentInChildren<Platform>();
    }

    protected static ModuleController[] ActiveModules()
    {
        return Object.FindObjectsOfType<ModuleController>();
    }
}

public class RunTests : RunTest
{
    [Fact]
    public void PlayOpensTheCapsuleThenStartsTheRun()
    {
        LoadMain();
        Commands.Click("Play");
        Frames(2);
        Assert.True(Object.FindObjectOfType<SpawnCapsule>().capsule.GetCurrentAnimatorStateInfo(0).IsName("End"));
        Assert.True(GameState.isStopped);
        Assert.True(Until(() => !GameState.isStopped, 120));
        Assert.True(Player.GetComponent<PlayerController>().enabled);
        Assert.Single(ActiveModules());
        Assert.Null(GameObject.Find("Main Menu"));
    }

    [Fact]
    public void TheRightHalfJumpsAndTheLeftHalfRolls()
    {
        StartRun(() => GlobalConfig.SaveAutoJump(false));
        Assert.True(Until(() => Player.onGround, 60));
        float x = Player.transform.position.x;
        Commands.Touch(false, true);
        Frames(5);
        Assert.False(Player.onGround);
        Assert.True(Player.rig.velocity.y > 0f);
        Assert.True(Player.transform.position.x > x);
        Commands.Touch(false, false);
        Assert.True(Until(() => Player.onGround, 120));
        Tap(true);
        Assert.True(PlayerDot.IsInmune);
        Assert.True(Player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Roll"));
    }

    [Fact]
    public void AutoJumpJumpsAtThePlatformsEnd()
    {
        StartRun();
        Assert.True(Until(() => Player.transform.position.x > SpawnPlatform().lineEnd.position.x, 200));
        Frames(5);
        Assert.True(Player.transform.position.y > 0.2f);
    }

    // Every state is on the generated track: the player only runs (and rolls once) while the modules
    // take it through them.
    [Fact]
    public void EveryStateIsReachedOnTheTrack()
    {
        StartRun();
        HashSet<string> seen = new HashSet<string>();
        Assert.True(Until(() => Player.onGround, 60));
        Tap(true);
        if (PlayerDot.IsInmune)
            seen.Add("Roll");
        string[] all = { "Climb", "Fall", "PlayerDot", "PushPull", "Roll", "Slide", "TouchState" };
        Until(() => { seen.Add(State); return seen.IsSupersetOf(all); }, 4000);
        Assert.Subset(seen, new HashSet<string>(all));
        Assert.False(GameState.isStopped);
    }

    [Fact]
    public void EnteringAModuleSpawnsTheNextAndPoolsTheOneTwoBehind()
    {
        StartRun();
        Assert.True(Until(() => ActiveModules().Length == 2, 200));
        ModuleController first = ActiveModules()[0];
        Assert.True(Until(() => !first.gameObject.activeSelf, 3000));
        Assert.Equal(3, ActiveModules().Length);
        Transform rig = Camera.main.transform.parent;
        Assert.InRange(rig.position.x - Player.transform.position.x, 2f, 6f);
        SectorController sector = Object.FindObjectOfType<SectorController>();
        Assert.All(ActiveModules(), m => Assert.Contains(sector.moduleGroups, g => g.modulesEasy.Any(e => m.name == e.name + "(Clone)")));
    }

    [Fact]
    public void TheThemeAndItsMusicFollowTheSelectedModel()
    {
        StartRun(() => GlobalConfig.SaveSelectedModel(7));
        Assert.Equal(1, LevelGenerator.theme);
        Assert.Equal("Celtic3", ModelSelectorSystem.GetModelName());
        Assert.True(Until(() => ActiveModules().Length == 2, 200));
        Frames(150);
        AudioSource music = Object.FindObjectOfType<ThemeSoundsController>().GetComponent<AudioSource>();
        Assert.Equal("Celtic Outside", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.Equal("Celtic Background", Object.FindObjectOfType<BackgroundSoundController>().GetComponent<AudioSource>().clip.name);
        Assert.True(((Vector4)(Camera.main.backgroundColor - Color.yellow)).sqrMagnitude < 1e-4f);
    }

    [Fact]
    public void TheFloatingOriginBringsEverythingBackNearZero()
    {
        StartRun();
        Assert.True(Until(() => Player.transform.position.x > 90f, 4000));
        Assert.True(Until(() => Player.transform.position.x < 10f, 300));
        // The respawn point is the checkpoint of the module last entered, moved back with it.
        Assert.InRange(Player.transform.position.x - Respawn.initialPosition.x, 0f, 40f);
        Assert.InRange(Camera.main.transform.parent.position.x - Player.transform.position.x, 0f, 8f);
        Assert.True(Until(() => Player.onGround, 200));
    }

    // Without auto jump the player runs on into the first gap.
    [Fact]
    public void FallingOffTheTrackOpensTheDeathScreen()
    {
        StartRun(() => GlobalConfig.SaveAutoJump(false));
        Assert.Null(GameObject.Find("Death Screen"));
        Assert.True(Until(() => !Player.activate, 900));
        Assert.True(Player.transform.position.y < -8f);
        Assert.NotNull(GameObject.Find("Death Screen"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TheSectorPicksTheDifficultysModulesInTheSeedsOrder()
    {
        LoadMain(() =>
        {
            GlobalConfig.SaveDifficulty(3);
            Trollpants.CloudOnce.CloudVariables.UnlockedDifficulty = 3;
        });
        Assert.Equal(3, PlayerScore.Speed);
        string[] first = Pick(4), again = Pick(4), other = Pick(1);
        Assert.Equal(first, again);
        Assert.NotEqual(first, other);
        Assert.All(first, name => Assert.EndsWith(" 3(Clone)", name));
        Assert.Equal(4, first.Take(4).Distinct().Count());
        // Each pick draws from the seed again, so a seed whose draw steps the difficulty down does so
        // for every module.
        Assert.All(Pick(7), name => Assert.EndsWith(" 1(Clone)", name));
    }

    // With one group, each new round of the group order starts with that group again.
    [Fact]
    public void ASectorOfOneGroupGoesOnDealingItsModules()
    {
        LoadMain();
        LevelGenerator level = Object.FindObjectOfType<LevelGenerator>();
        SectorController sector = Object.Instantiate(level.sector);
        sector.moduleGroups = Array.FindAll(sector.moduleGroups, g => g.name == "Moves");
        sector.Init(level.graphics[0]);
        string[] dealt = Enumerable.Range(0, 3).Select(i => sector.InitNextModule(Vector3.right * 30f * i).name).ToArray();
        Assert.All(dealt, name => Assert.Matches("^(Slide|Climb) ", name));
    }

    private static string[] Pick(int seed)
    {
        LevelGenerator level = Object.FindObjectOfType<LevelGenerator>();
        Utiles.seed = seed;
        SectorController sector = Object.Instantiate(level.sector);
        sector.Init(level.graphics[0]);
        return Enumerable.Range(0, 6).Select(i => sector.InitNextModule(Vector3.right * 30f * i).name).ToArray();
    }

    [Fact]
    public void AModuleSpawnsTheNextOnceOnThePlayersEntry()
    {
        StartRun();
        ModuleController first = ActiveModules()[0];
        GameObject entry = first.GetComponentInChildren<CurrentModule>().gameObject;
        Messages.Send(entry, "OnTriggerEnter", Object.FindObjectOfType<FloatingOrigin>().GetComponent<Collider>());
        Assert.Single(ActiveModules());
        Messages.Send(entry, "OnTriggerEnter", Player.capsule);
        ModuleController next = ActiveModules().Single(m => m != first);
        Assert.Equal(first.endPoint.position, next.transform.position);
        Assert.Equal(first.gameObject.GetInstanceID(), ModuleController.moduleID);
        Assert.Equal(next.gameObject.GetInstanceID(), ModuleController.nextModuleID);
        Messages.Send(entry, "OnTriggerEnter", Player.capsule);
        Assert.Equal(2, ActiveModules().Length);
    }

    [Fact]
    public void RespawnKillsAnActivePlayerFallenBelowTheCamera()
    {
        StartRun();
        Transform rig = Camera.main.transform.parent;
        Player.activate = false;
        Player.Reposition(rig.position + Vector3.down * 12f);
        Frames(2);
        Assert.Null(GameObject.Find("Death Screen"));
        Player.activate = true;
        Frames(1);
        Assert.False(Player.activate);
        Assert.NotNull(GameObject.Find("Death Screen"));
    }

    // The auto controller on in a scene without a loading screen, but not set to start walking, turns
    // itself off and leaves the player to PlayerController.
    [Fact]
    public void AnAutoControllerNotSetToWalkLeavesThePlayerToItsController()
    {
        StartRun();
        Object.DestroyImmediate(LoadingScreen.instance.gameObject);
        AutoPlayerController auto = Player.GetComponent<AutoPlayerController>();
        auto.enabled = true;
        Frames(3);
        Assert.False(auto.enabled);
        Assert.True(Player.GetComponent<PlayerController>().enabled);
    }

    // In the fall shaft alone, a player who steers into each layer's open lane reaches its floor.
    [Fact]
    public void ThroughTheFallShaftsOpenLanesThePlayerReachesItsFloor()
    {
        PlayFalls();
        Assert.True(Until(() => State == "Fall", 400));
        ModuleController shaft = ActiveModules().OrderBy(m => m.transform.position.x).First();
        foreach (FallTrapSpawner layer in shaft.GetComponentsInChildren<FallTrapSpawner>().OrderByDescending(f => f.transform.position.y))
        {
            GameObject open = layer.deathObjects.Single(b => !b.activeSelf);
            // A tap steers to the next lane on that side.
            while (Mathf.Abs(open.transform.position.x - Player.transform.position.x) > 1f && Player.transform.position.y > layer.transform.position.y + 1f)
            {
                Tap(open.transform.position.x < Player.transform.position.x);
                Frames(8);
            }
            Assert.True(Until(() => Player.transform.position.y < layer.transform.position.y - 1f, 200));
        }
        Assert.True(Until(() => (State == "PlayerDot" && Player.onGround) || !Player.activate, 200));
        Assert.True(Player.activate);
        Assert.Equal(shaft.endPoint.position.y, Player.transform.position.y, 2);
    }
}
