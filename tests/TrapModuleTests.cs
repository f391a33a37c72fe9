using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The traps and level events of the host's Traps modules: each kind met on the run, what a revive puts
// back, and the rules they rest on.
public class TrapModuleTests : RunTest
{
    private static ModuleController Prefab(string name)
    {
        return Object.FindObjectOfType<LevelGenerator>().sector.moduleGroups.SelectMany(g => g.modulesEasy).First(m => m.name == name + " 0");
    }

    // The main scene with the tutorial done, its sector as the host builds it.
    private static void Load()
    {
        GlobalConfig.SaveTutorial(false);
        Game.Register();
        SceneManager.LoadNow(1);
        Frames(1);
    }

    // A run whose level is made of the named module only.
    private static ModuleController RunInto(string name)
    {
        Load();
        ModuleSeed only = ScriptableObject.CreateInstance<ModuleSeed>();
        only.modulesEasy = only.modulesMedium = only.modulesAdvanced = only.modulesExpert = new[] { Prefab(name) };
        Object.FindObjectOfType<LevelGenerator>().sector.moduleGroups = new[] { only, only };
        Assert.True(Commands.Click("Play"));
        Assert.True(Until(() => !GameState.isStopped, 120));
        return ActiveModules().Single();
    }

    // The named module taken from the pool and placed away from the player, as the sector places one.
    private static ModuleController Place(string name)
    {
        Load();
        ModuleController m = LevelGenerator.pool.GetObject(Prefab(name).gameObject).GetComponent<ModuleController>();
        m.Init(new Vector3(300f, 0f, 0f), Object.FindObjectOfType<LevelGenerator>().graphics[0], 0);
        return m;
    }

    private static T Part<T>(ModuleController m, string name) where T : Component
    {
        return m.GetComponentsInChildren<T>(true).First(c => c.name == name);
    }

    // Game time, which runs at the difficulty's time scale.
    private static void Seconds(float s)
    {
        float end = Time.time + s - 0.001f;
        while (Time.time < end)
            Frames(1);
    }

    private static void Enter(Component area)
    {
        Messages.Send(area.gameObject, "OnTriggerEnter", Player.capsule);
    }

    [Fact]
    public void TheBridgeRisesAheadOfThePlayerAndDropsBehindAndTheHouseWallFadesWhileInside()
    {
        ModuleController m = RunInto("Bridge");
        Platform bridge = Part<Platform>(m, "Bridge");
        Renderer front = Part<Renderer>(m, "House Front");
        float low = bridge.transform.position.y;
        Assert.False(bridge.activated);
        Assert.True(Until(() => bridge.activated, 200));
        Assert.Equal(low + 3f, bridge.transform.position.y, 3);
        Assert.True(Player.transform.position.x < bridge.lineOrigin.position.x);
        Assert.True(Until(() => !bridge.activated, 300));
        Assert.True(Player.transform.position.x > bridge.lineEnd.position.x);
        Assert.True(Until(() => front.sharedMaterial.name == "House Glass", 200));
        Assert.True(Until(() => front.sharedMaterial.name == "House Front", 200));
        Assert.True(Player.activate);
    }

    [Fact]
    public void TheTrapTriggerRaisesTheSpikesThatKillThePlayerRunningOn()
    {
        ModuleController m = RunInto("Spikes");
        Trap spikes = Part<Trap>(m, "Spikes");
        float down = spikes.transform.position.y;
        Assert.False(spikes.enabled);
        Assert.True(Until(() => spikes.enabled, 200));
        Assert.True(Until(() => !Player.activate, 200));
        Assert.True(spikes.transform.position.y > down + 0.5f);
        Assert.InRange(Player.transform.position.x - spikes.transform.position.x, -1.5f, 1.5f);
    }

    // The player's steps take the sounds of the surface landed on: the cave's floor is stone.
    [Fact]
    public void LandingInTheCaveTakesItsStoneSounds()
    {
        ModuleController m = RunInto("Cave");
        SoundCharacter sound = Player.GetComponent<SoundCharacter>();
        Assert.Equal("Ground", sound.soundsSet.name);
        Platform floor = m.GetComponentInChildren<Platform>();
        Assert.True(Until(() => Player.platform == floor, 300));
        Assert.Equal("Stone", sound.soundsSet.name);
    }

    [Fact]
    public void TiltingThePhoneInTheCaveCountsUpAndOpensTheSecretDoor()
    {
        ModuleController m = RunInto("Cave");
        CounterUseOfAcelerometer counter = Part<CounterUseOfAcelerometer>(m, "Tilt Area");
        MoveTowards door = Part<MoveTowards>(m, "Secret Door");
        float shut = door.transform.position.y;
        Assert.True(Until(() => counter.enabled, 500));
        Commands.Run("tilt 0.6 0.3 0");
        Frames(2);
        Assert.False(door.enabled);
        Commands.Run("tilt 0 0 -1");
        Frames(2);
        Assert.True(door.enabled);
        Assert.False(counter.enabled);
        Seconds(0.5f);
        Assert.True(door.transform.position.y > shut + 0.5f);
        Assert.True(Player.activate);
    }

    [Fact]
    public void TheLeverPushedToItsEndOpensTheDoorIsLiftedAwayAndSlidesBackAndTheSwitchPlateLowersTheBridge()
    {
        ModuleController m = RunInto("Machines");
        Mechanism lever = Part<Mechanism>(m, "Lever");
        Mechanism door = Part<Mechanism>(m, "Door");
        Mechanism bars = Part<Mechanism>(m, "Bars");
        Transform lift = Part<Transform>(m, "Lift");
        Platform bridge = Part<Platform>(m, "Bars Bridge");
        float down = lift.position.y;
        Assert.True(Until(() => State == "PushPull", 300));
        Assert.True(Until(() => lever.isAtLimit, 300));
        Assert.True((door.transform.position - door.endPosition).sqrMagnitude < 1e-4f);
        Assert.True(Until(() => State == "PlayerDot", 200));
        Assert.True(Until(() => lift.position.y == down + 4f, 200));
        Assert.False(bridge.activated);
        Assert.True(Until(() => bridge.activated, 300));
        Assert.True(Until(() => (bars.transform.position - bars.endPosition).sqrMagnitude < 1e-6f, 100));
        Assert.True(Until(() => Player.transform.position.x > bridge.lineEnd.position.x, 200));
        // Let go when the player left it, the lever slides back to its start up there.
        Assert.True(Until(() => lever.transform.position == lever.startPosition, 120));
        Assert.True(Player.activate);
    }

    // A piece let go slides back to its start, where its platform stands again.
    [Fact]
    public void AReleasedPieceBackAtItsStartStandsItsPlatformAgain()
    {
        Load();
        Mechanism piece = null;
        Platform top = null;
        Engine.Deferred(() =>
        {
            piece = Scenes.Add<Mechanism>("Piece", Scenes.Make("Machine").transform);
            piece.endTransform = Modules.Child("EndPoint", piece.transform, new Vector3(2f, 0f, 0f));
            piece.isGrabbed = false;
            piece.hasPlatform = true;
            top = Scenes.Add<Platform>("Top", piece.transform);
        });
        piece.transform.position += Vector3.right;
        Frames(2);
        Assert.False(top.activated);
        Assert.True(Until(() => !piece.enabled, 120));
        Assert.True(top.activated);
    }

    [Fact]
    public void TheSwingMovesOnlyWithThePhonesTiltAndPastItsLimitTheVineLetsGo()
    {
        ModuleController m = RunInto("Swing");
        HangingPlatform swing = Part<HangingPlatform>(m, "Swing");
        Vector3 at = swing.transform.position;
        Assert.True(Until(() => Player.transform.position.x > at.x - 2f, 300));
        Frames(10);
        Assert.Equal(at, swing.transform.position);
        Commands.Run("tilt 0.5 0 0");
        Frames(30);
        Assert.True(swing.transform.position.x > at.x + 1f);
        Assert.True(swing.vinePivotRig.isKinematic);
        Assert.True(Until(() => !swing.vinePivotRig.isKinematic, 200));
    }

    // A player landing on the branch is thrown up by its bounce before running off it.
    [Fact]
    public void TheBranchThrowsThePlayerWhoLandsOnIt()
    {
        ModuleController m = RunInto("Swing");
        Platform branch = Part<Platform>(m, "Branch");
        Assert.True(Until(() => Player.transform.position.x > branch.lineOrigin.position.x - 6f, 300));
        Player.Reposition(branch.lineOrigin.position + new Vector3(0.2f, 0.6f, 0f));
        Assert.True(Until(() => Player.rig.velocity.y > 10f, 60));
        Assert.True(Player.transform.position.x < branch.lineEnd.position.x);
    }

    // A collider given to the tilting platform as its activator tilts it to its limit, where the
    // platform pushes it off.
    [Fact]
    public void TheTiltingPlatformPushesItsGivenActivatorAtTheLimit()
    {
        ModuleController m = Place("Platforms");
        PlatformTrampolin tilt = Part<PlatformTrampolin>(m, "Tilt Trigger");
        Rigidbody box = Scenes.Add<Rigidbody>("Box");
        box.useGravity = false;
        box.transform.position = tilt.transform.position + Vector3.right;
        tilt.activator = box.gameObject.AddComponent<BoxCollider>();
        tilt.pushOnLimit = true;
        tilt.force = 10f;
        Assert.True(Until(() => box.velocity.x < 0f, 300));
        Assert.Equal(345f, tilt.transform.parent.localEulerAngles.z, 1);
    }

    // Standing on the raft sinks it and carries the player down; once the player is off, it floats
    // back up.
    [Fact]
    public void TheRaftSinksUnderThePlayerAndFloatsBackUp()
    {
        ModuleController m = RunInto("Platforms");
        Platform raft = Part<Platform>(m, "Raft");
        float rest = raft.transform.position.y;
        Assert.True(Until(() => Player.transform.position.x > raft.lineOrigin.position.x - 6f, 300));
        Player.Reposition(raft.lineOrigin.position + new Vector3(0.2f, 0.05f, 0f));
        Assert.True(Until(() => raft.transform.position.y < rest - 0.2f, 60));
        Assert.True(Until(() => Player.transform.position.x > raft.lineEnd.position.x + 2f, 120));
        Assert.True(Until(() => raft.transform.position.y == rest, 200));
        Assert.True(Player.activate);
    }

    // The house light fades over its time to its intensity, however far that is from the light's own.
    [Fact]
    public void TheHouseLightFadesAllTheWayToItsIntensity()
    {
        ModuleController m = Place("Bridge");
        NotifyLightColorChanger lamp = Part<NotifyLightColorChanger>(m, "House Trigger");
        lamp.intensity = 4f;
        Enter(lamp);
        Seconds(0.5f);
        Assert.InRange(lamp.light.intensity, 2f, 3f);
        Seconds(0.6f);
        Assert.Equal(4f, lamp.light.intensity);
    }

    // The tubes start apart: they steam, their steam kills and their vapour sounds until the view joins them.
    [Fact]
    public void TheTubesStartApartSteamingAndSounding()
    {
        ModuleController m = Place("Swing");
        TubeConection tubes = Part<TubeConection>(m, "Tubes");
        Frames(1);
        Assert.True(tubes.killCollider.enabled);
        Assert.True(tubes.GetComponent<AudioSource>().isPlaying);
    }

    // The stalactite the trap trigger armed falls from its own trigger onto the player and stays there
    // as a platform; the revive puts it and the spikes back.
    [Fact]
    public void AReviveHangsTheStalactiteAndLowersTheSpikesAgain()
    {
        ModuleController m = Place("Spikes");
        EstalactitaController stalactite = Part<EstalactitaController>(m, "Stalactite");
        Trap spikes = Part<Trap>(m, "Spikes");
        Platform rest = stalactite.GetComponentInChildren<Platform>();
        Vector3 top = stalactite.transform.position, home = spikes.transform.position;
        Player.Reposition(new Vector3(top.x, 0.05f, 0f));
        Enter(Part<ObjectMover>(m, "Trap Trigger"));
        Enter(Part<ObjectMover>(m, "Stalactite Trigger"));
        Assert.True(Until(() => !Player.activate, 200));
        Assert.True(stalactite.transform.position.y < top.y - 1f);
        Assert.True(rest.activated);
        Assert.True(spikes.transform.position.y > home.y);

        Player.respawn.OnStop();
        Assert.Equal(top, stalactite.transform.position);
        Assert.False(rest.activated);
        Assert.True(stalactite.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(home, spikes.transform.position);
        Assert.False(spikes.enabled);
        Assert.Equal(Respawn.initialPosition, Player.transform.position);
    }

    // Start, return, cancel, start again and end, on the bridge's trigger let return.
    [Fact]
    public void AMoverMovesWhileEnteredReturnsAndCancelsOnExitAndEndsOnceItsTimeIsFull()
    {
        ModuleController m = Place("Bridge");
        ObjectMover mover = Part<ObjectMover>(m, "Bridge Trigger");
        Platform bridge = Part<Platform>(m, "Bridge");
        ParticleSystem dust = Part<ParticleSystem>(m, "Bridge Dust");
        mover.canReturn = true;
        float low = bridge.transform.position.y;

        Enter(mover);
        Assert.True(dust.isPlaying);
        Seconds(0.5f);
        Assert.InRange(bridge.transform.position.y, low + 1f, low + 2f);
        Messages.Send(mover.gameObject, "OnTriggerExit", Player.capsule);
        Seconds(0.25f);
        Assert.True(mover.enabled);
        Assert.True(bridge.transform.position.y < low + 1.2f);
        Seconds(0.5f);
        Assert.False(mover.enabled);
        Assert.Equal(low, bridge.transform.position.y, 3);
        Assert.False(bridge.activated);

        Enter(mover);
        Seconds(0.9f);
        Assert.False(bridge.activated);
        Seconds(0.2f);
        Assert.Equal(low + 3f, bridge.transform.position.y, 3);
        Assert.True(bridge.activated);
        Assert.False(mover.gameObject.activeSelf);
    }

    // The vent lever let return turns the steam it shut back on, and shuts it again on the next push.
    [Fact]
    public void TheVentLeverLetReturnTurnsTheSteamBackOnAndShutsItAgain()
    {
        ModuleController m = Place("Cave");
        ObjectMover lever = Part<ObjectMover>(m, "Vent Lever");
        NotifyIActivableRestart shut = lever.GetComponent<NotifyIActivableRestart>();
        KillOnTouch vent = Part<KillOnTouch>(m, "Steam Vent");
        lever.canReturn = true;
        shut.enterOnReturn = shut.onlyOnce = true;

        Enter(lever);
        Assert.False(vent.kill);
        Messages.Send(lever.gameObject, "OnTriggerExit", Player.capsule);
        Assert.True(vent.kill);
        Enter(lever);
        Assert.False(vent.kill);
    }

    // A ready check the test opens; the leg's end closes it.
    private class Gate : MonoBehaviour, IReady
    {
        public bool open;

        public bool HasFinished()
        {
            return open;
        }

        public void OnFinish()
        {
            open = false;
        }
    }

    // Only the first leg of a moving object waits for its ready check, and a respawn makes it wait again.
    [Fact]
    public void ARespawnedMovingObjectsFirstLegWaitsForItsReadyCheckAgain()
    {
        MovableObjects box = null;
        Gate gate = null;
        Engine.Deferred(() =>
        {
            Transform parent = Scenes.Make("Module").transform;
            box = Scenes.Add<MovableObjects>("Box", parent);
            gate = box.gameObject.AddComponent<Gate>();
            box.positions = new[] { Modules.Child("Box Up", parent, Vector3.up) };
        });
        Assert.False(box.HasFinished());
        gate.open = true;
        box.OnFinish();
        Assert.True(box.HasFinished());
        box.OnRespawn();
        Assert.False(box.HasFinished());
    }

    // Each trap starts after its own delay; a restart cancels the ones still waiting and puts back only
    // the ones started.
    [Fact]
    public void TheTrapControllerStartsEachTrapAfterItsDelayAndARestartCancelsTheWaiting()
    {
        ModuleController m = Place("Spikes");
        TrapController traps = Part<TrapController>(m, "Traps");
        Trap spikes = Part<Trap>(m, "Spikes");
        RollingBoulder boulder = Part<RollingBoulder>(m, "Boulder");
        SnakePart head = Part<SnakePart>(m, "Snake Head");
        Assert.Equal(new[] { 0f, 0f, 2f, 0.5f, 0.5f }, traps.traps.Select(t => t.delay));

        traps.OnActivatorEnter();
        Assert.True(spikes.enabled);
        Assert.False(head.enabled);
        Seconds(0.6f);
        Assert.True(head.enabled);
        Assert.False(boulder.enabled);
        traps.OnActivatorRestart();
        Assert.False(spikes.enabled);
        Seconds(2f);
        Assert.False(boulder.enabled);
        Assert.True(head.enabled);

        traps.OnActivatorEnter();
        Seconds(2.1f);
        Assert.True(boulder.enabled);
    }

    [Fact]
    public void ACollapsablePlatformFallsOnTheEntryItCountsToAndARespawnCountsAgain()
    {
        ModuleController m = Place("Platforms");
        CollapsablePlatform collapse = Part<CollapsablePlatform>(m, "Collapse Trigger");
        Rigidbody rig = collapse.GetComponentInParent<Rigidbody>();
        GameObject pillar = Part<Transform>(m, "Pillar").gameObject;
        collapse.activationCount = 2;
        collapse.OnRespawn();

        Enter(collapse);
        Seconds(1f);
        Assert.True(rig.isKinematic);
        Enter(collapse);
        Seconds(0.25f);
        Assert.True(rig.isKinematic);
        Seconds(0.1f);
        Assert.False(rig.isKinematic);
        Assert.True(pillar.activeSelf);
        Seconds(0.2f);
        Assert.False(pillar.activeSelf);

        collapse.OnRespawn();
        Assert.True(rig.isKinematic);
        Assert.True(pillar.activeSelf);
        Enter(collapse);
        Seconds(1f);
        Assert.True(rig.isKinematic);
    }

    // The spikes spare a rolling player; the boulder ignores that, but only once the trap has armed it.
    [Fact]
    public void KillOnTouchSparesARollingPlayerUnlessItIgnoresImmunity()
    {
        ModuleController m = Place("Spikes");
        KillOnTouch spikes = Part<KillOnTouch>(m, "Spikes Hit");
        KillOnTouch boulder = Part<KillOnTouch>(m, "Boulder");
        Collision hit = new Collision { other = Player.capsule };

        Player.Roll(true);
        Enter(spikes);
        Assert.True(Player.activate);
        Player.Roll(false);
        Messages.Send(boulder.gameObject, "OnCollisionEnter", hit);
        Assert.True(Player.activate);

        boulder.OnActivatorEnter();
        Player.Roll(true);
        Messages.Send(boulder.gameObject, "OnCollisionEnter", hit);
        Assert.False(Player.activate);
    }
}
