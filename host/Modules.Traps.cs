/*
 * Builds six trap modules in code by adding and setting up components on new GameObjects, and
 * prints their state for the look command. Traps groups the builders. Each one opens with Module,
 * lays ground with Line, adds parts through the helpers Zone, Mover, Solid, Scenery and Blank, and
 * closes with Finish. Builders that own a TrapController first create every trap under its
 * container. Delays then fills the controller's list through its private ReloadActivables and sets
 * each trap's delay in list order. TrapRig needs a main camera with a parent and a PlayerDot in
 * the scene. LookTraps prints only the module whose ID matches ModuleController.moduleID, using
 * PartState for each part.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// The modules of traps and level events, in their plainest working form: trigger boxes whose ObjectMover
// notifies the parts on it, the traps a TrapController starts, the mechanisms the player pushes or steps
// on, the special platforms, and what puts each back when the player revives.
public static partial class Modules
{
    /// <summary>
    /// Opaque mid grey, the colour of most placeholder art and materials below.
    /// </summary>
    private static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1f);

    private static ModuleSeed Traps(AudioMaterial surface)
    {
        // Each builder is a lambda that receives d and passes it to Module. Cave gets the "Stone"
        // surface in place of the one given.
        return Group("Traps", d => Bridge(d, surface), d => Spikes(d, surface), d => Cave(d, Surface("Stone")), d => Machines(d, surface), d => Platforms(d, surface), d => Swing(d, surface));
    }

    // The parts of the run the traps reach through statics (the shake is on the camera rig already):
    // the highlight on the main camera, and the auto controller on the player.
    public static void TrapRig()
    {
        // The highlight and filter cameras are made children of the main camera's parent so that
        // they move with it. Camera.main must exist and must have a parent.
        Transform rig = Camera.main.transform.parent;
        CameraHighlight highlight = Camera.main.gameObject.AddComponent<CameraHighlight>();
        highlight.highlightCamera = Scenes.Add<Camera>("Highlight Camera", rig);
        highlight.filterCamera = Scenes.Add<Camera>("Filter Camera", rig);
        // The black filter object sits one unit along the filter camera's local z.
        highlight.filterObject = Scenery(highlight.filterCamera.transform, "Filter", new Vector3(0f, 0f, 1f), Color.black);
        highlight.fadeDuration = 0.5f;
        highlight.highlightDuration = 1f;
        // Empty arrays rather than nulls, so that no other effects and no special platforms are
        // listed.
        highlight.otherEffects = new MonoBehaviour[0];
        highlight.specialHighlight = new Platform[0];
        // The auto controller is added turned off. FindObjectOfType must find a PlayerDot here.
        UnityEngine.Object.FindObjectOfType<PlayerDot>().gameObject.AddComponent<AutoPlayerController>().enabled = false;
    }

    // The bridge rises over the gap while the player runs through its trigger and turns on at the end of
    // its move; once crossed it drops away for good, and the house past it turns warm and see-through
    // while the player is inside.
    private static ModuleController Bridge(int d, AudioMaterial surface)
    {
        ModuleController m = Module("Bridge", d, 0f);
        Transform t = m.transform;
        Line(t, 2f, 12f, 0f, surface);
        // The bridge fills the gap between the ground from 2 to 12 and the ground from 17 on, but
        // it starts 3 units below their level of 0.
        Platform bridge = Line(t, 12f, 17f, -3f, surface);
        bridge.name = "Bridge";
        MovableObjects rise = bridge.gameObject.AddComponent<MovableObjects>();
        // The one target is centred over the gap (x 14.5) at -0.5, and the trigger below moves the
        // bridge there over 1 second.
        rise.positions = new[] { Child("Bridge Up", t, new Vector3(14.5f, -0.5f, 0f)) };
        rise.respawnable = true;
        Line(t, 17f, Length, 0f, surface);

        // The trigger box is 8 wide at x 6, so it spans x 2 to 10 and the player is inside it from
        // the start of the module.
        ObjectMover raise = Mover(t, "Bridge Trigger", new Vector3(6f, 1f, 0f), new Vector3(8f, 4f, 4f), 1f, rise);
        PlatformNotify on = raise.gameObject.AddComponent<PlatformNotify>();
        on.platforms = new[] { bridge };
        on.enablePlatforms = true;
        // Each respawnable flag lets a revive undo that part's effect.
        on.respawnable = true;
        NotifyCameraShake shake = raise.gameObject.AddComponent<NotifyCameraShake>();
        // The shake comes when the rise ends, not when it starts.
        shake.onEnd = true;
        shake.duration = 0.3f;
        shake.intensity = 0.2f;
        ParticleSystem dust = Particles("Bridge Dust", bridge.transform);
        NotifyParticle burst = raise.gameObject.AddComponent<NotifyParticle>();
        burst.particles = new[] { dust };
        // The rumble plays through a ParticleSound on the dust object itself.
        burst.SoundController = dust.gameObject.AddComponent<ParticleSound>();
        burst.SoundController.clips = Clips("rumble");
        raise.gameObject.AddComponent<PlayerActivator>().activatePlayer = true;
        raise.gameObject.AddComponent<NotifyIAutoPlayerController>().startAutoController = false;
        raise.gameObject.AddComponent<NotifyIPrint>();

        // x 19 is two units past the bridge's end at 17. With no objects and a move time of 0,
        // this trigger only notifies the parts on it.
        ObjectMover drop = Mover(t, "Drop Trigger", new Vector3(19f, 1f, 0f), new Vector3(1f, 4f, 4f), 0f);
        NotifyPlatform off = drop.gameObject.AddComponent<NotifyPlatform>();
        off.platforms = new[] { bridge };
        off.delay = 0.5f;
        off.respawnable = true;
        NotifyParticleSystem settle = drop.gameObject.AddComponent<NotifyParticleSystem>();
        settle.particles = new[] { dust };
        settle.emiter = true;
        settle.respawnable = true;
        drop.gameObject.AddComponent<SkyboxChanger>().skybox = Blank("Evening Sky", Color.red);
        LayerSwitchNotify layer = drop.gameObject.AddComponent<LayerSwitchNotify>();
        // PlatformsB1 is one of the layer names that Game.RegisterLayers sets.
        layer.nextLayer = "PlatformsB1";
        layer.objects = new[] { bridge.gameObject };
        layer.respawnable = true;
        // The drop trigger lists itself, so it too is put back on revive.
        drop.gameObject.AddComponent<NotifyIRespawn>().respawnableObjects = new[] { drop.gameObject };

        // This box is 6 wide at x 25 (x 22 to 28) with a 10 second move time. canReturn lets it
        // notify again when the player leaves.
        ObjectMover house = Mover(t, "House Trigger", new Vector3(25f, 1.5f, 0f), new Vector3(6f, 3f, 4f), 10f);
        house.canReturn = true;
        // The front stands at z -1.5 and the wall at +1.5, on either side of the track at z 0.
        Renderer front = Scenery(t, "House Front", new Vector3(25f, 1.5f, -1.5f), Grey);
        TransparencyController fade = house.gameObject.AddComponent<TransparencyController>();
        fade.rends = new[] { front };
        fade.transparent = Blank("House Glass", Grey);
        // The opaque material is the front's own, so turning opaque again restores its built look.
        fade.opaque = front.sharedMaterial;
        fade.alphaTime = 0.5f;
        MaterialController warm = house.gameObject.AddComponent<MaterialController>();
        warm.rends = new[] { Scenery(t, "House Wall", new Vector3(25f, 1.5f, 1.5f), Grey) };
        warm.originalActivatedMaterial = Blank("Warm Wall", new Color(1f, 0.6f, 0.2f, 1f));
        warm.originalDeactivatedMaterial = Blank("Cold Wall", Grey);
        // Both states share render queue 2000, so only the material changes.
        warm.activatedQueue = warm.deactivatedQueue = 2000;
        warm.changeTime = 0.5f;
        NotifyLightColorChanger lamp = house.gameObject.AddComponent<NotifyLightColorChanger>();
        lamp.light = Scenes.Add<Light>("House Light", t);
        lamp.isNotify = true;
        lamp.onEnd = false;
        lamp.newColor = new Color(1f, 0.6f, 0.2f, 1f);
        lamp.intensity = 2f;
        NotifyCanvasColorChanger tint = house.gameObject.AddComponent<NotifyCanvasColorChanger>();
        tint.canvasImage = Scenes.Add<UITexture>("House Tint", t);
        tint.isNotify = true;
        tint.onEnd = false;
        tint.newColor = new Color(1f, 0.8f, 0.6f, 1f);
        NotifyCameraNearPlane near = house.gameObject.AddComponent<NotifyCameraNearPlane>();
        // Only the main camera's near plane changes, to 1.
        near.cameras = new[] { Camera.main };
        near.nearPlane = 1f;
        near.notifyOnEnd = false;
        return Finish(m);
    }

    // The trap trigger starts the spikes, arms the stalactite, sends the boulder rolling back along the
    // track and the snake behind it, and brings the wind; the stalactite drops from its own trigger.
    private static ModuleController Spikes(int d, AudioMaterial surface)
    {
        ModuleController m = Module("Spikes", d, 0f);
        Transform t = m.transform;
        // A single line of ground spans the whole module.
        Platform ground = Line(t, 2f, Length, 0f, surface, true);
        TrapController traps = Controller(t, "Traps", 3f);
        // Everything parented to this container becomes one of the controller's traps when Delays
        // reloads them.
        Transform box = traps.trapContainer.transform;

        Trap spikes = Scenes.Add<Trap>("Spikes", box);
        // The spikes start 1 unit below the ground and rise to Spikes Top at 0.2, at 4 units a
        // second up and 2 back down.
        spikes.transform.localPosition = new Vector3(10f, -1f, 0f);
        spikes.target = Child("Spikes Top", t, new Vector3(10f, 0.2f, 0f));
        spikes.moveSpeed = 4f;
        spikes.returnSpeed = 2f;
        spikes.startDelay = 0.5f;
        spikes.activatedTime = 1f;
        spikes.deactivatedTime = 1.5f;
        // No animation names are given, so the trap moves only by its target.
        spikes.animName = new string[0];
        spikes.particles = Particles("Spikes Dust", spikes.transform);
        spikes.OpenGroundClip = Prefabs.Clip("Open Ground", 0.3f);
        spikes.CloseGroundClip = Prefabs.Clip("Close Ground", 0.3f);
        // Silent gives the spikes an AudioSource that does not play on awake.
        Silent(spikes.gameObject);
        spikes.enabled = false;
        // The kill zone is a child centred on the spikes, so it moves with them.
        Zone(spikes.transform, "Spikes Hit", Vector3.zero, new Vector3(1.5f, 1f, 2f)).AddComponent<KillOnTouch>();

        // The stalactite hangs over x 17 on the Ground layer.
        Transform stalactite = Solid(box, "Stalactite", new Vector3(17f, 6f, 0f), new Vector3(1f, 2f, 1f), Layers.Ground).transform;
        stalactite.gameObject.AddComponent<MeshCollider>().enabled = false;
        Rigidbody hang = stalactite.gameObject.AddComponent<Rigidbody>();
        hang.isKinematic = true;
        // The constraints leave only the Y position free, so any motion is a straight drop.
        hang.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        EstalactitaController fall = stalactite.gameObject.AddComponent<EstalactitaController>();
        // The line is built in the stalactite's own space, from -0.5 to 0.5 at height 1, so it
        // rides on top of it.
        Line(stalactite, -0.5f, 0.5f, 1f, surface).name = "Stalactite Top";
        // This trigger at x 14 releases the stalactite 3 units before the player reaches its x of
        // 17.
        NotifyIActivable release = Mover(t, "Stalactite Trigger", new Vector3(14f, 1f, 0f), new Vector3(1f, 4f, 4f), 0f).gameObject.AddComponent<NotifyIActivable>();
        release.activables = new GameObject[0];
        // The EstalactitaController component is passed directly as the thing to activate; the
        // GameObject list stays empty.
        release.iActivables = new MonoBehaviour[] { fall };
        release.respawn = true;
        CollisionSound thud = stalactite.gameObject.AddComponent<CollisionSound>();
        thud.clips = Clips("thud");
        PlaySoundOnCollision land = stalactite.gameObject.AddComponent<PlaySoundOnCollision>();
        land.soundController = thud;
        // The landing sound plays only when the stalactite hits this ground's BoxCollider.
        land.objectsToHit = new Collider[] { ground.GetComponent<BoxCollider>() };

        GameObject boulder = Scenes.Make("Boulder", box);
        // The boulder starts at x 28, near the module's end, and its speed of -6 on x rolls it
        // back toward the start.
        boulder.transform.localPosition = new Vector3(28f, 0.8f, 0f);
        boulder.layer = Layers.Activator;
        boulder.AddComponent<SphereCollider>().radius = 0.8f;
        boulder.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        RollingBoulder roll = boulder.AddComponent<RollingBoulder>();
        roll.speed = new Vector3(-6f, 0f, 0f);
        roll.enabled = false;
        KillOnTouch crush = boulder.AddComponent<KillOnTouch>();
        // kill is false, so touching the boulder does not kill at first, and PartState reports it
        // as "harmless".
        crush.kill = false;
        crush.ignoreInmunity = true;
        // The boulder returns to its local start and has its rigidbody reset when the player
        // revives.
        boulder.AddComponent<RepositionOnDeath>().local = true;
        boulder.AddComponent<ResetRigidbody>();
        Transform shadow = Scenery(t, "Boulder Shadow", new Vector3(28f, 0.05f, 0f), Color.black).transform;
        CopyPosition follow = shadow.gameObject.AddComponent<CopyPosition>();
        follow.target = boulder.transform;
        // The shadow copies only x, so it follows the boulder along the track and stays at y 0.05.
        follow.constrains = new Vector3(1f, 0f, 0f);
        follow.respawn = true;
        CopyRotation turn = Scenery(t, "Boulder Face", new Vector3(28f, 0.8f, -0.9f), Grey).gameObject.AddComponent<CopyRotation>();
        turn.target = boulder.transform;
        turn.respawn = true;
        // The stopper at x 4 keeps 0.2 of the boulder's velocity.
        GameObject stopper = Zone(t, "Boulder Stopper", new Vector3(4f, 1f, 0f), new Vector3(1f, 4f, 4f));
        stopper.AddComponent<BoulderStopper>().velocityMultiplier = 0.2f;
        CopyGameObject sign = Scenes.Add<CopyGameObject>("Stopper Sign", t);
        sign.copyFrom = new[] { stopper };
        sign.copyTo = Scenery(sign.transform, "Sign", new Vector3(4f, 2.5f, 1f), Color.yellow).gameObject;
        PushOnCollide planks = Zone(t, "Plank Trigger", new Vector3(6f, 1f, 0f), new Vector3(1f, 4f, 4f)).AddComponent<PushOnCollide>();
        // A force of (0, 1, 1) times 5 throws the plank up and along +z when the player passes x
        // 6.
        planks.force = new Vector3(0f, 1f, 1f);
        planks.forceMultiplier = 5f;
        planks.isRespawnable = true;
        Rigidbody plank = Solid(t, "Plank", new Vector3(6f, 0.25f, 1.5f), new Vector3(0.5f, 0.5f, 1f), Layers.Ground).AddComponent<Rigidbody>();
        plank.isKinematic = true;
        // The plank's collider is a trigger, so it does not block the player.
        plank.GetComponent<BoxCollider>().isTrigger = true;
        planks.pushableObjects = new[] { plank };

        SnakeSpawner snake = Scenes.Add<SnakeSpawner>("Snake", box);
        // Scaling by 10 on x stretches the local ends at -1 and +1 to world x 6 and 26 around the
        // snake's x of 16.
        snake.transform.localPosition = new Vector3(16f, 0f, 4f);
        snake.transform.localScale = new Vector3(10f, 1f, 1f);
        snake.start = Child("Start", snake.transform, new Vector3(-1f, 0f, 0f));
        snake.end = Child("End", snake.transform, new Vector3(1f, 0f, 0f));
        snake.snakeSpeed = 5f;
        snake.snakeRotationSpeed = 5f;
        snake.followCurveDirection = true;
        // The path rises to 2 at its middle (key 0) and is at 0 at both ends; curveZ is flat.
        snake.curveY = new AnimationCurve(new Keyframe(-1f, 0f), new Keyframe(0f, 2f), new Keyframe(1f, 0f));
        snake.curveZ = new AnimationCurve(new Keyframe(-1f, 0f), new Keyframe(1f, 0f));
        snake.snakeParts = new SnakePart[3];
        for (int i = 0; i < 3; i++)
        {
            // Parts sit 0.08 apart in local space, which is 0.8 in world space after the scale: x
            // 6, 5.2 and 4.4.
            snake.snakeParts[i] = Child(i == 0 ? "Snake Head" : "Snake Body " + i, snake.transform, new Vector3(-1f - 0.08f * i, 0f, 0f)).gameObject.AddComponent<SnakePart>();
            snake.snakeParts[i].enabled = false;
        }
        // The head gets two materials, skin and eyes, which SnakeEyesEffect sits beside.
        MeshRenderer head = snake.snakeParts[0].gameObject.AddComponent<MeshRenderer>();
        head.sharedMaterials = new[] { Blank("Snake Skin", Color.green), Blank("Snake Eyes", Color.yellow) };
        head.gameObject.AddComponent<SnakeEyesEffect>();

        // The wind zone spans x 22 to 30.
        Wind wind = Zone(box, "Wind", new Vector3(26f, 1.5f, 0f), new Vector3(8f, 3f, 4f)).AddComponent<Wind>();
        wind.waitOnStart = 0.5f;
        wind.forces = new[]
        {
            new Wind.WindForce { name = "Gust", speed = 8f, lifetime = 1f, rate = 30f, forceDuration = 2f, direction = new Vector3(-30f, 0f, 0f) },
            new Wind.WindForce { name = "Calm" },
        };
        // The start and end areas at x 22 and 29 are separate trigger boxes.
        wind.downArea = Zone(t, "Wind Start", new Vector3(22f, 1f, 0f), new Vector3(0.5f, 4f, 4f)).AddComponent<IdentifyTrigger>();
        wind.upArea = Zone(t, "Wind End", new Vector3(29f, 1f, 0f), new Vector3(0.5f, 4f, 4f)).AddComponent<IdentifyTrigger>();
        wind.soundController = Scenes.Add<WindSoundcontroller>("Wind Sound", wind.transform);
        wind.soundController.GetComponent<AudioSource>().clip = Prefabs.Clip("Wind", 4f);
        // Each force gets one time, in the order above: 2 s for Gust and 1 s for Calm.
        wind.gameObject.AddComponent<WindController>().forcesTime = new[] { 2f, 1f };
        // This stops the wind's particle system from playing on awake.
        wind.GetComponent<ParticleSystem>().playOnAwake = false;
        // The delays pair with the controller's traps in list order. With the container's children
        // added as spikes, stalactite, boulder, snake and wind, the boulder waits 2 s and the
        // snake and wind 0.5 s. There must be at least as many delays as traps.
        return Finish(Delays(m, traps, 0f, 0f, 2f, 0.5f, 0.5f));
    }

    // The cave's trap trigger lowers the crusher behind the player, brings the cage to its hook, lights
    // the torch and banners, hands the player the lantern, rings the gong, turns the statue's IK, changes
    // the sky, spins the wheel with the player's pace and takes the rock's handle away; the vent is shut
    // from the trigger before it, and tilting the phone in the last part opens the secret door.
    private static ModuleController Cave(int d, AudioMaterial surface)
    {
        ModuleController m = Module("Cave", d, 0f);
        Transform t = m.transform;
        Line(t, 2f, Length, 0f, surface, true);
        TrapController traps = Controller(t, "Cave Traps", 3f);
        Transform box = traps.trapContainer.transform;

        // The crusher drops from y 7 to 1.5 at 2 units a second, which takes 2.75 s.
        MoveTowards crusher = Solid(box, "Crusher", new Vector3(7f, 7f, 0f), new Vector3(2f, 1f, 2f), Layers.Ground).AddComponent<MoveTowards>();
        crusher.target = Child("Crusher Down", t, new Vector3(7f, 1.5f, 0f));
        crusher.speed = 2f;
        crusher.enabled = false;
        // The kill zone is a child, so it falls with the crusher, and it is a little taller (1.2)
        // than the block.
        KillOnTouch crush = Zone(crusher.transform, "Crusher Hit", Vector3.zero, new Vector3(2f, 1.2f, 2f)).AddComponent<KillOnTouch>();
        crush.ignoreInmunity = true;

        Transform hook = Child("Hook", box, new Vector3(10f, 4f, 2f));
        BringTowards bring = hook.gameObject.AddComponent<BringTowards>();
        // The cage at x 12 is pulled toward the hook at (10, 4).
        bring.bringTarget = Scenery(t, "Cage", new Vector3(12f, 1f, 2f), Grey).transform;
        bring.speed = 2f;
        bring.enabled = false;

        LampController lantern = Scenes.Add<LampController>("Lantern Hold", box);
        lantern.transform.localPosition = new Vector3(0f, 0.2f, 0.3f);
        lantern.lamp = Scenery(t, "Lantern", new Vector3(12f, 1.5f, 0f), Color.yellow).transform;
        // The lantern is hidden until the LampController uses it.
        lantern.lamp.gameObject.SetActive(false);

        ChangeMaterialAndAlpha torch = Scenery(box, "Torch", new Vector3(13f, 2.5f, 1.5f), Grey).gameObject.AddComponent<ChangeMaterialAndAlpha>();
        torch.rends = new[] { torch.GetComponent<Renderer>() };
        torch.currentMaterial = Blank("Torch Off", Grey);
        torch.nextMaterial = Blank("Torch On", new Color(1f, 0.5f, 0f, 1f));
        torch.currentQueue = 2000;
        // Lighting the torch also moves it from render queue 2000 to 3000.
        torch.nextQueue = 3000;
        torch.enabled = false;
        MeshRenderer cloth = Scenery(box, "Banners", new Vector3(15f, 2.5f, 1.5f), Grey);
        cloth.sharedMaterials = new[] { Blank("Banner Cloth", Grey), Blank("Banner Sign", Grey) };
        ChangeMultipleMaterialAndAlpha banners = cloth.gameObject.AddComponent<ChangeMultipleMaterialAndAlpha>();
        banners.rends = new Renderer[] { cloth };
        banners.currentMaterial = new[] { Blank("Banner Cloth Dark", Grey), Blank("Banner Sign Dark", Grey) };
        banners.nextMaterial = new[] { Blank("Banner Cloth Lit", Color.red), Blank("Banner Sign Lit", Color.yellow) };
        banners.currentQueue = new[] { 2000, 2000 };
        // Each banner material has its own queue, in the same order as its material arrays.
        banners.nextQueue = new[] { 3000, 3000 };
        banners.enabled = false;

        PlaySoundOnActivated gong = Scenes.Add<PlaySoundOnActivated>("Gong", box);
        gong.clips = Clips("gong");
        Animator statue = Scenes.Add<Animator>("Statue", box);
        statue.runtimeAnimatorController = PlayerAnimator.Plain("Statue", "Idle");
        statue.transform.localPosition = new Vector3(17f, 0f, 2f);
        PlayerIK ik = statue.gameObject.AddComponent<PlayerIK>();
        ik.rightHand = Child("Statue Hand Target", t, new Vector3(17f, 2f, 1f));

        SkyboxChanger2 sky = Scenes.Add<SkyboxChanger2>("Cave Sky", box);
        sky.material = Blank("Blended Sky", Color.white);
        // Both skyboxes come from Sky, whose textures carry only a name.
        sky.skyboxes = new[] { Sky("Day"), Sky("Dusk") };
        sky.activable = true;

        Animator wheel = Scenes.Add<Animator>("Wheel", box);
        wheel.runtimeAnimatorController = PlayerAnimator.Plain("Wheel", "Turn");
        wheel.transform.localPosition = new Vector3(19f, 2f, 2f);
        // NotifyAnimatorSpeed is tied to the wheel's own animator.
        wheel.gameObject.AddComponent<NotifyAnimatorSpeed>().anim = wheel;

        GameObject rock = Solid(box, "Rock", new Vector3(20f, 0.5f, 1.5f), Vector3.one, Layers.Activator);
        rock.AddComponent<Rigidbody>().isKinematic = true;
        // The rock stands at z 1.5, so an offset of -1.5 puts the push area on the track at z 0,
        // just behind the rock in x.
        Area(rock.transform, "PushPull", new Vector3(-1.2f, 0.5f, -1.5f), new Vector3(1.4f, 2f, 1f)).AddComponent<PullPushArea>().name = "Push Collider";
        rock.AddComponent<Rock>().isRespawnable = true;
        Silent(rock);
        RockSoundController scrape = rock.AddComponent<RockSoundController>();
        scrape.draggingClip = Prefabs.Clip("Rock Drag", 1f);
        scrape.fallingClip = Prefabs.Clip("Rock Fall", 1f);
        // The rock stopper stands 4 units ahead of the rock at x 24, on the same z.
        Solid(t, "Rock Stopper", new Vector3(24f, 0.5f, 1.5f), Vector3.one, Layers.Ground);

        KillOnTouch vent = Zone(t, "Steam Vent", new Vector3(23f, 1f, 0f), new Vector3(1f, 2f, 2f)).AddComponent<KillOnTouch>();
        // The lever trigger at x 21.5 comes before the vent at 23. It acts on the vent's
        // KillOnTouch directly, at the start of its notice and not at the end.
        NotifyIActivableRestart shut = Mover(t, "Vent Lever", new Vector3(21.5f, 1f, 0f), new Vector3(0.5f, 4f, 4f), 0f).gameObject.AddComponent<NotifyIActivableRestart>();
        shut.activables = new GameObject[0];
        shut.iActivables = new MonoBehaviour[] { vent };
        shut.notifyOnStart = true;
        shut.notifyOnEnd = false;
        shut.respawn = true;

        // The door rises 2 units, from y 1 to 3, at 2 units a second.
        MoveTowards door = Scenery(t, "Secret Door", new Vector3(28f, 1f, 2f), Grey).gameObject.AddComponent<MoveTowards>();
        door.target = Child("Secret Door Open", t, new Vector3(28f, 3f, 2f));
        door.speed = 2f;
        door.enabled = false;
        // The tilt area spans x 24 to 30. It is disabled when built and opens the door once it
        // counts a use of 2.
        CounterUseOfAcelerometer tilt = Zone(t, "Tilt Area", new Vector3(27f, 1.5f, 0f), new Vector3(6f, 3f, 4f)).AddComponent<CounterUseOfAcelerometer>();
        tilt.activables = new[] { door.gameObject };
        tilt.maxUse = 2f;
        tilt.enabled = false;
        // Ten delays for the ten container children: the crusher waits 2 s, the torch and banners
        // 0.5 s, and the rock 3 s.
        return Finish(Delays(m, traps, 2f, 0f, 0f, 0.5f, 0.5f, 0f, 0f, 0f, 0f, 3f));
    }

    // The lever pushed to its end raises the door behind it and sends the lift it stands on up, out of
    // the player's reach, and slides back there; the switch plate raises and turns the bars and turns on
    // the bridge over the last gap.
    private static ModuleController Machines(int d, AudioMaterial surface)
    {
        ModuleController m = Module("Machines", d, 0f);
        Transform t = m.transform;
        Line(t, 2f, 24f, 0f, surface, true);
        // The ground leaves a gap from x 24 to 28, which the bars bridge fills.
        Line(t, 28f, Length, 0f, surface, true);

        Mechanism door = Solid(t, "Door", new Vector3(18f, 1.5f, 2.5f), new Vector3(1f, 3f, 1f), Layers.Ground).AddComponent<Mechanism>();
        // The end point is a child 3 units above the door.
        door.endTransform = Child("EndPoint", door.transform, new Vector3(0f, 3f, 0f));
        // The chained assignment sets all three flags to false.
        door.isGrabbed = door.returnToStart = door.limitDisplacement = false;

        CombinedMechanism lift = Solid(t, "Lift", new Vector3(12f, -0.5f, 1.5f), new Vector3(5f, 1f, 1f), Layers.Ground).AddComponent<CombinedMechanism>();
        // The lift rises 4 units, from -0.5 to 3.5, at 2 units a second.
        lift.moveTransforms = new[] { Child("Lift Top", t, new Vector3(12f, 3.5f, 1.5f)) };
        lift.moveSpeed = 2f;
        lift.soundController = lift.gameObject.AddComponent<CombinedMechanismSound>();
        lift.soundController.mechanismClip = Prefabs.Clip("Lift", 2f);
        // The lever is a child of the lift, so it rides up with it.
        GameObject lever = Solid(lift.transform, "Lever", new Vector3(-1f, 1f, 0f), Vector3.one, Layers.Ground);
        lever.AddComponent<Rigidbody>().isKinematic = true;
        Mechanism pushed = lever.AddComponent<Mechanism>();
        // The lever's end point is 3 units along x from its own position.
        pushed.endTransform = Child("EndPoint", lever.transform, new Vector3(3f, 0f, 0f));
        pushed.isGrabbed = false;
        pushed.returnDelay = 2f;
        pushed.SoundPlayer = lever.AddComponent<MechanismSoundPlayer>();
        pushed.SoundPlayer.grabbedClip = Prefabs.Clip("Lever Drag", 1f);
        pushed.SoundPlayer.timeClip = Prefabs.Clip("Lever Timer", 2f);
        // Pulling the lever passes its movement on to the door.
        lever.AddComponent<PullMechanism>().otherMechanism = door;
        // The push area sits at z 0 on the track, 1.5 in front of the lever at the lift's z of
        // 1.5.
        Area(lever.transform, "PushPull", new Vector3(-1.2f, 0.5f, -1.5f), new Vector3(1.4f, 2f, 1f)).AddComponent<PullPushArea>();
        // The lift moves from this one mechanism, the lever.
        lift.mechanisms = new[] { pushed };

        // This platform fills the gap from 24 to 28.
        Platform bridge = Line(t, 24f, 28f, 0f, surface);
        bridge.name = "Bars Bridge";
        Mechanism bars = Solid(t, "Bars", new Vector3(23f, 1.5f, 2.5f), new Vector3(1f, 3f, 0.2f), Layers.Ground).AddComponent<Mechanism>();
        bars.endTransform = Child("EndPoint", bars.transform, new Vector3(0f, 2f, 0f));
        bars.isGrabbed = bars.returnToStart = false;
        bars.enabled = false;
        MechanismRotator rotator = bars.gameObject.AddComponent<MechanismRotator>();
        rotator.endRotation = Child("End Rotation", t, new Vector3(23f, 3.5f, 2.5f));
        // The end rotation is a quarter turn about Y.
        rotator.endRotation.localEulerAngles = new Vector3(0f, 90f, 0f);
        rotator.rotarionSpeed = 90f;
        rotator.enabled = false;
        GameObject plate = Zone(t, "Switch Plate", new Vector3(21f, 0.5f, 0f), new Vector3(1f, 1f, 2f));
        SwitchMechanism flip = plate.AddComponent<SwitchMechanism>();
        flip.otherMechanism = bars;
        flip.activateMechanismSpeed = 3f;
        flip.disableMechanism = plate.AddComponent<MechanismDisabler>();
        flip.disableMechanism.activateMechanism = true;
        // The disabler lists the bars and their rotator and holds the gap's bridge.
        flip.disableMechanism.mechanisms = new MechanismBase[] { bars, rotator };
        flip.disableMechanism.platform = bridge;
        return Finish(m);
    }

    // The glow stone underfoot, the mud that slows, the platform that collapses behind the player, the
    // platform that tilts under the player's weight, the raft that sinks, carries the player and floats
    // back up, the switch that rolls the player, the pulsing crystal, and a ghost whose AlphaController
    // nothing calls.
    private static ModuleController Platforms(int d, AudioMaterial surface)
    {
        // The last argument, -0.3, matches the height of this module's last stretch of ground.
        ModuleController m = Module("Platforms", d, -0.3f);
        Transform t = m.transform;
        Platform stone = Line(t, 2f, 8f, 0f, surface, true);
        ActivateGlow glow = stone.gameObject.AddComponent<ActivateGlow>();
        // The glowing centre sits 1 unit along z from the stone.
        glow.glowingCenter = Scenery(stone.transform, "Glow Stone", new Vector3(0f, 0f, 1f), Grey).transform;
        glow.glowSpeed = 2f;
        glow.enabled = false;
        // The mud spans x 3 to 7 and halves the player's velocity.
        Zone(t, "Mud", new Vector3(5f, 1f, 0f), new Vector3(4f, 2f, 2f)).AddComponent<PlayerStopper>().velocityMultiplier = 0.5f;

        Platform fragile = Line(t, 8f, 11f, 0f, surface, true);
        fragile.name = "Collapsable";
        fragile.platformType = Platform.PlatformType.Collapsable;
        fragile.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        // The collapsing platform's kinematic body is reset when the player revives.
        fragile.gameObject.AddComponent<ResetRigidbody>();
        CollapsablePlatform collapse = Zone(fragile.transform, "Collapse Trigger", new Vector3(0f, 1.5f, 0f), new Vector3(3f, 2f, 2f)).AddComponent<CollapsablePlatform>();
        // A downward force of 50, with rotation at 30, throws the platform down after a 0.3 s
        // delay. It reacts once and only to the player.
        collapse.force = new Vector3(0f, -50f, 0f);
        collapse.rotate = true;
        collapse.rotationSpeed = 30f;
        collapse.baseTransform = Scenery(t, "Pillar", new Vector3(9.5f, -2f, 0f), Grey).transform;
        collapse.playerCollapseDelay = 0.3f;
        collapse.activationCount = 1;
        collapse.onlyPlayer = true;

        Platform tilting = Line(t, 11f, 16f, 0f, surface);
        tilting.name = "Tilting";
        PlatformTrampolin tilt = Zone(tilting.transform, "Tilt Trigger", new Vector3(0f, 1.5f, 0f), new Vector3(5f, 2f, 2f)).AddComponent<PlatformTrampolin>();
        tilt.rotationSpeed = 4f;
        tilt.limits = true;
        tilt.minAngle = -15f;
        tilt.maxAngle = 15f;
        // The tilt is held between -15 and 15 degrees.
        tilt.limitAngle = new Vector3(0f, 0f, 15f);

        Platform raft = Line(t, 16f, 20f, 0f, surface);
        raft.name = "Raft";
        Rigidbody floating = raft.gameObject.AddComponent<Rigidbody>();
        floating.useGravity = false;
        // Without gravity and with only Y free, the raft moves only up and down.
        floating.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        raft.gameObject.AddComponent<RepositionOnDeath>().local = true;
        // The step on it sinks it (1 unit/s against its 0.5 rise), the step off stops it, and it floats back up.
        MoveTowards rise = raft.gameObject.AddComponent<MoveTowards>();
        // Raft Rest is placed at the raft's built position, so the raft floats back to where it
        // started.
        rise.target = Child("Raft Rest", t, raft.transform.localPosition);
        rise.speed = 0.5f;
        GameObject water = Zone(raft.transform, "Raft Area", new Vector3(0f, 1.5f, 0f), new Vector3(4f, 2f, 2f));
        SlidingArea sink = water.AddComponent<SlidingArea>();
        // Entering pushes with 50 and leaving with -50.
        sink.enterForce = 50f;
        sink.exitForce = -50f;
        sink.GetComponent<AudioSource>().clip = Prefabs.Clip("Splash", 0.5f);
        // x and z are constrained on the DeltaPosition.
        water.AddComponent<DeltaPosition>().constrains = new DeltaPosition.DeltaConstrains { x = true, z = true };
        CollisionSound splash = water.AddComponent<CollisionSound>();
        splash.clips = Clips("splash");
        // The splash sound plays only once.
        splash.JustOneTime = true;
        water.AddComponent<PlaySoundOnTriggerEnter>().soundController = splash;

        Line(t, 20f, Length, -0.3f, surface);
        // The roll switch at x 22 sets roll on.
        Zone(t, "Roll Switch", new Vector3(22f, 1f, 0f), new Vector3(0.5f, 2f, 2f)).AddComponent<RollSwitcher>().roll = true;
        ColorEffect crystal = Scenery(t, "Crystal", new Vector3(24f, 2f, 1.5f), Color.cyan).gameObject.AddComponent<ColorEffect>();
        crystal.initialColor = Color.cyan;
        crystal.finalColor = Color.blue;
        crystal.changevelocity = 1f;
        Animator ghost = Scenes.Add<Animator>("Ghost", t);
        ghost.runtimeAnimatorController = PlayerAnimator.Plain("Ghost", "Zero", "One");
        // The AlphaController is given the ghost's own animator.
        ghost.gameObject.AddComponent<AlphaController>().anim = ghost;
        return Finish(m);
    }

    // The swing over the track moves with the phone's tilt while the player is under it and carries
    // whoever stands on it, the branch bends and throws the player who lands on it, the tubes stop
    // steaming when the view joins them, and the tunnel at the end puts the player two units on.
    private static ModuleController Swing(int d, AudioMaterial surface)
    {
        ModuleController m = Module("Swing", d, 0f);
        Transform t = m.transform;
        Line(t, 2f, Length, 0f, surface);

        // The seat spans x 10 to 13 at a height of 2.5.
        Platform seat = Line(t, 10f, 13f, 2.5f, surface);
        seat.name = "Swing";
        HangingPlatform swing = seat.gameObject.AddComponent<HangingPlatform>();
        swing.rig = seat.gameObject.AddComponent<Rigidbody>();
        swing.rig.useGravity = false;
        // With Y, Z and rotation frozen, the swing can move only along x.
        swing.rig.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        // The seat trigger sits 0.75 above the seat and notes who stands on it; its DeltaForce is
        // added just below.
        swing.ground = Zone(seat.transform, "Swing Seat", new Vector3(0f, 0.75f, 0f), new Vector3(3f, 0.5f, 2f)).AddComponent<IdentifyTrigger>();
        swing.ground.gameObject.AddComponent<DeltaForce>();
        // The swing area spans x 8 to 18 and 0 to 4 high.
        swing.area = Zone(t, "Swing Area", new Vector3(13f, 2f, 0f), new Vector3(10f, 4f, 4f)).AddComponent<IdentifyTrigger>();
        swing.vinePivotRig = Scenery(t, "Vine", new Vector3(11.5f, 5f, 0.5f), Color.green).gameObject.AddComponent<Rigidbody>();
        swing.vinePivotRig.isKinematic = true;
        // Vine Limit at x 16 is the swing's largest x.
        swing.maximumPositionX = Child("Vine Limit", t, new Vector3(16f, 5f, 0f));
        swing.vinePivotRig.gameObject.AddComponent<ResetRigidbody>();
        // The seat and the vine pivot's rigidbody are put back when the player revives.
        seat.gameObject.AddComponent<RepositionOnDeath>().local = true;

        Platform limb = Line(t, 19f, 22f, 2.5f, surface);
        limb.name = "Branch";
        BranchPlatform branch = limb.gameObject.AddComponent<BranchPlatform>();
        // Fast enough that the bounce (about 0.3 s) throws a running player before the 3 units run out.
        branch.bendSpeed = 10f;
        branch.anim = limb.gameObject.AddComponent<Animator>();
        branch.anim.runtimeAnimatorController = PlayerAnimator.Plain("Branch", "Bend");
        // The branch has two triggers: one thin on top, and one taller over it.
        branch.collide = Zone(limb.transform, "Branch Top", new Vector3(0f, 0.75f, 0f), new Vector3(3f, 0.5f, 2f)).AddComponent<IdentifyTrigger>();
        branch.jump = Zone(limb.transform, "Branch Area", new Vector3(0f, 1.5f, 0f), new Vector3(3f, 2f, 2f)).AddComponent<IdentifyTrigger>();

        TubeConection tubes = Scenes.Add<TubeConection>("Tubes", t);
        tubes.point1 = Scenery(t, "Front Tube", new Vector3(23f, 4f, -3f), Grey).transform;
        tubes.point2 = Scenery(t, "Back Tube", new Vector3(24f, 4f, 3f), Grey).transform;
        // The steam is a kill zone at x 24, between the front tube at z -3 and the back tube at z
        // 3.
        tubes.killCollider = Zone(t, "Steam", new Vector3(24f, 1f, 0f), new Vector3(1f, 2f, 2f)).GetComponent<BoxCollider>();
        tubes.killCollider.gameObject.AddComponent<KillOnTouch>();
        tubes.particle = Particles("Steam Puffs", tubes.killCollider.transform);
        tubes.VaporClip = Prefabs.Clip("Vapor", 2f);
        // The valve animation runs on the front tube.
        Animator valve = tubes.point1.gameObject.AddComponent<Animator>();
        valve.runtimeAnimatorController = PlayerAnimator.Plain("Valve", "Shake");
        tubes.tubesAnimations = new[] { valve };

        LoopArea tunnel = Zone(t, "Tunnel", new Vector3(27f, 1f, 0f), new Vector3(0.5f, 4f, 4f)).AddComponent<LoopArea>();
        // The tunnel at x 27 sends the player to its exit at 29.
        tunnel.loopPosition = Child("Tunnel Exit", t, new Vector3(29f, 1f, 0f));
        return Finish(m);
    }

    // A TrapController whose trigger (as its "Create trigger" button makes it) starts every trap under
    // its container; one trap per child of the container.
    private static TrapController Controller(Transform parent, string name, float triggerAt)
    {
        TrapController traps = Scenes.Add<TrapController>(name, parent);
        // The container is a child of the controller, and the traps are built under it.
        traps.trapContainer = Scenes.Make("Trap Container", traps.transform);
        // The trigger is one unit wide at triggerAt, with no objects and a move time of 0.
        ObjectMover trigger = Mover(traps.transform, "Trap Trigger", new Vector3(triggerAt, 1f, 0f), new Vector3(1f, 4f, 4f), 0f);
        NotifyIActivable start = trigger.gameObject.AddComponent<NotifyIActivable>();
        // The trigger activates the controller's GameObject, and it is put back on revive.
        start.activables = new[] { traps.gameObject };
        start.iActivables = new MonoBehaviour[0];
        start.respawn = true;
        traps.trigger = trigger.gameObject;
        return traps;
    }

    // What the controller's "Reload Activables" button fills in, with each trap's delay after.
    private static ModuleController Delays(ModuleController m, TrapController traps, params float[] delays)
    {
        // ReloadActivables is private, so it is invoked by reflection to fill traps.traps.
        typeof(TrapController).GetMethod("ReloadActivables", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(traps, null);
        for (int i = 0; i < traps.traps.Length; i++)
            traps.traps[i].delay = delays[i];
        return m;
    }

    // A trigger box on the Triggers layer.
    private static GameObject Zone(Transform parent, string name, Vector3 at, Vector3 size)
    {
        Transform t = Child(name, parent, at);
        // Zones go on the Triggers layer.
        t.gameObject.layer = Layers.Triggers;
        BoxCollider box = t.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return t.gameObject;
    }

    // A trigger box the player sets off: its ObjectMover moves the objects over moveTime and notifies
    // the INotify parts on it; it is put back when the player revives.
    private static ObjectMover Mover(Transform parent, string name, Vector3 at, Vector3 size, float moveTime, params MovableObjects[] objects)
    {
        ObjectMover mover = Zone(parent, name, at, size).AddComponent<ObjectMover>();
        mover.objects = objects;
        mover.moveTime = moveTime;
        // An empty array, not null, so there are no chained movers.
        mover.chainableMovers = new ObjectMover[0];
        mover.respawnable = true;
        return mover;
    }

    private static GameObject Solid(Transform parent, string name, Vector3 at, Vector3 size, int layer)
    {
        // A solid is coloured art on the given layer with a box collider of the given size.
        MeshRenderer r = Scenery(parent, name, at, Grey);
        r.gameObject.layer = layer;
        r.gameObject.AddComponent<BoxCollider>().size = size;
        return r.gameObject;
    }

    // Blank art: a renderer with a material of its own colour.
    private static MeshRenderer Scenery(Transform parent, string name, Vector3 at, Color colour)
    {
        MeshRenderer r = Scenes.Add<MeshRenderer>(name, parent);
        r.transform.localPosition = at;
        // The material takes the object's own name.
        r.sharedMaterial = Blank(name, colour);
        return r;
    }

    private static Material Blank(string name, Color colour)
    {
        // Each call makes a new Standard-shader material, so no two objects share one.
        return new Material(Shader.Find("Standard")) { name = name, color = colour };
    }

    private static SkyboxTextures Sky(string name)
    {
        // All six faces get the same name.
        return new SkyboxTextures { top = new Texture { name = name }, bottom = new Texture { name = name }, front = new Texture { name = name }, back = new Texture { name = name }, right = new Texture { name = name }, left = new Texture { name = name } };
    }

    private static ParticleSystem Particles(string name, Transform parent)
    {
        ParticleSystem p = Scenes.Add<ParticleSystem>(name, parent);
        // Particle systems built here are one-shot bursts of 0.5 s.
        p.playOnAwake = p.loop = false;
        p.duration = 0.5f;
        p.startLifetime = 0.5f;
        return p;
    }

    private static void Silent(GameObject go)
    {
        // This only adds an AudioSource that does not play on awake.
        go.AddComponent<AudioSource>().playOnAwake = false;
    }

    // What look shows of the module the player is in: each trap part that moved, stopped, turned off or
    // counts, as it stands now.
    public static void LookTraps()
    {
        foreach (ModuleController m in UnityEngine.Object.FindObjectsOfType<ModuleController>())
        {
            // Only the module whose GameObject instance ID equals ModuleController.moduleID is
            // printed.
            if (m.gameObject.GetInstanceID() != ModuleController.moduleID)
                continue;
            Console.WriteLine("module: " + m.name + " at " + m.transform.position.x.ToString("F2", CultureInfo.InvariantCulture));
            // GetComponentsInChildren covers the module and all of its descendants, but not
            // inactive objects.
            foreach (MonoBehaviour b in m.GetComponentsInChildren<MonoBehaviour>())
            {
                // Parts with a null state are left out.
                string state = PartState(b);
                if (state != null)
                    Console.WriteLine("part " + b.name + ": " + state);
            }
        }
    }

    private static string PartState(MonoBehaviour b)
    {
        Vector3 p = b.transform.position;
        // Position is shown as x and y to two decimals.
        string at = string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", p.x, p.y);
        // The first type that matches decides the line. A platform is printed only when off, and a
        // KillOnTouch only when harmless.
        if (b is Platform)
            return ((Platform)b).activated ? null : "off";
        if (b is KillOnTouch)
            return ((KillOnTouch)b).kill ? null : "harmless";
        if (b is CounterUseOfAcelerometer)
            return string.Format(CultureInfo.InvariantCulture, "tilt {0:F2} of {1:F2}", Private(b, "currentUse"), ((CounterUseOfAcelerometer)b).maxUse);
        if (b is Mechanism)
            return at + (((Mechanism)b).isAtLimit || (p - ((Mechanism)b).endPosition).sqrMagnitude < 1e-4f ? " at its end" : "");
        if (b is TubeConection)
            return (bool)Private(b, "connected") ? "joined" : "steaming";
        if (b is Trap || b is EstalactitaController || b is RollingBoulder || b is MoveTowards || b is CombinedMechanism || b is HangingPlatform || b is Rock || b is PlatformTrampolin || b is MovableObjects)
            return at + (b is PlatformTrampolin ? " tilted " + b.transform.parent.localEulerAngles.z.ToString("F1", CultureInfo.InvariantCulture) : "");
        return null;
    }

    private static object Private(object target, string field)
    {
        // This reads a non-public instance field by name from the object's runtime type.
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}
