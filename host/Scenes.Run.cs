using AnimationOrTween;
using UnityEngine;
using UnityEngine.UI;

// The main scene's run: the camera rig, the player standing in the spawn capsule, the level generator,
// the menu with its Play button, the in-game HUD and pause menu, and the death screen.
public static partial class Scenes
{
    // The player stands on the capsule's floor, just above the spawn platform's line, so that its first
    // step off the floor lands on the line. The spawn lies 50 units back from the origin the floating
    // origin brings the player back to, so the track never runs over it.
    private static readonly Vector3 PlayerStart = new Vector3(-50f, 0.05f, 0f);

    private static void BuildRun()
    {
        AudioMaterial surface = Modules.Surface();
        Transform rig = BuildCameraRig();
        BuildPlayer(surface, rig.Find("Climb Camera").GetComponent<Camera>());
        SpawnCapsule capsule = BuildSpawn(surface);
        BuildLevel(rig, surface);
        Transform ui = Make("UI Root").transform;
        RunnerGeneralUIController menu = BuildMenu(ui, capsule, rig.GetComponent<CameraRotateAround>());
        BuildCharacters(menu, rig.GetComponent<CameraRotateAround>());
        BuildHud(ui, GameObject.Find("Main Menu").transform);
        BuildEnergy(Built<RunnerTutorialUI>());
        BuildPause(ui);
        BuildDeathScreen(ui, menu);
    }

    // The rig follows the player; the main camera under it looks along +z at the rig from 20 units back,
    // where Camera3D and the tilt move it. The climb camera shows the climbing player.
    private static Transform BuildCameraRig()
    {
        FollowCharacter follow = Add<FollowCharacter>("Camera Rig");
        follow.x = follow.y = follow.z = 1;
        follow.offset = new Vector3(4f, 2f, 0f);
        follow.followSpeed = 5f;
        follow.transform.position = PlayerStart + follow.offset;
        follow.gameObject.AddComponent<CameraRotateAround>().container = Modules.Child("Camera Pivot", null, PlayerStart);
        follow.gameObject.AddComponent<CameraShake>();
        follow.gameObject.AddComponent<RepositionOnGameStop>();
        Camera main = Add<Camera>("Main Camera", follow.transform);
        main.tag = "MainCamera";
        main.gameObject.AddComponent<Depth>();
        main.transform.localPosition = new Vector3(0f, 0f, -20f);
        Camera climb = Add<Camera>("Climb Camera", follow.transform);
        climb.transform.localPosition = main.transform.localPosition;
        climb.cullingMask = 1 << Layers.Player;
        climb.enabled = false;
        main.gameObject.AddComponent<Camera3D>().cams = new[] { main, climb };
        AcelerometerCameraController tilt = main.gameObject.AddComponent<AcelerometerCameraController>();
        tilt.originCoordinates = Make("Origin Coordinates").transform;
        tilt.actualCoordinates = Make("Actual Coordinates", tilt.originCoordinates).transform;
        tilt.scale = 4f;
        tilt.lerp = 1f;
        // The intro flies the rig in from far ahead and back, down over the track's start, to the menu
        // view. Its curve is the speed: up in half a second, held, down at 2 s. The rig stays within the
        // 8 units above the player that Respawn allows; its turn downwards shows the track from high up.
        FollowerTime intro = Add<FollowerTime>("Camera Intro");
        intro.transform.position = follow.transform.position;
        intro.cameraContainer = follow.transform;
        intro.transitionPoints = new[] { Modules.Child("Intro Point", intro.transform, new Vector3(25f, 4f, -20f)), Modules.Child("Intro Point", intro.transform, new Vector3(6f, 2f, -6f)) };
        intro.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1.5f, 1f), new Keyframe(2f, 0f));
        follow.transform.position += new Vector3(50f, 3f, -30f);
        follow.transform.rotation = Quaternion.Euler(25f, -50f, 0f);
        return follow.transform;
    }

    // The player: PlayerDot is the state it starts in; the other states are off until PlayerController
    // turns one on.
    public static PlayerDot BuildPlayer(AudioMaterial surface, Camera climbCamera, bool idle = true)
    {
        GameObject go = Make("Player");
        go.layer = Layers.Player;
        go.transform.position = PlayerStart;
        go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = Vector3.up;
        capsule.radius = 0.4f;
        RuntimeAnimatorController controller = PlayerAnimator.Build(idle);
        go.AddComponent<Animator>().runtimeAnimatorController = controller;
        go.AddComponent<AudioSource>();
        ModelSelectorSystem models = go.AddComponent<ModelSelectorSystem>();
        models.models = Models(controller);
        models.copyPositionFromModel = new CopyPosition[0];
        models.copyTarget = new LookTransform.LookTarget[0];
        models.white = new Texture { name = "White" };
        models.invisibleShader = Shader.Find("Invisible");
        models.multiplyColor = Color.white;
        PlayerDot dot = go.AddComponent<PlayerDot>();
        dot.shadow = Make("Shadow", go.transform).transform;
        go.AddComponent<PlayerController>();
        go.AddComponent<TutorialPlayerController>();
        foreach (MonoBehaviour state in new MonoBehaviour[] { go.GetComponent<TouchState>(), go.GetComponent<Climb>(), go.GetComponent<Slide>(), go.GetComponent<Fall>(), go.GetComponent<PushPull>() })
            state.enabled = false;
        Climb climb = go.GetComponent<Climb>();
        climb.lookTransform = new[] { Modules.Child("Hands", go.transform, new Vector3(0f, 1.6f, 0.3f)) };
        climb.cam = climbCamera;
        Slide slide = go.GetComponent<Slide>();
        slide.zeroFriction = new PhysicMaterial();
        slide.mask = (1 << Layers.Ground) | (1 << Layers.LayerPlatformsB1);
        Fall fall = go.GetComponent<Fall>();
        fall.material = new PhysicMaterial();
        // Steering strong enough to change lanes between two layers of the fall shaft, against the run's drift.
        fall.airControl = 30f;
        go.GetComponent<PushPull>().friction = new PhysicMaterial();
        Respawn respawn = go.AddComponent<Respawn>();
        respawn.RESPAWN_FALL = -8f;
        respawn.deathPrefab = Engine.BuildAsset(() => Make("Death Effect"));
        go.AddComponent<ScaleInterpolator>();
        PlayerIK ik = go.AddComponent<PlayerIK>();
        ik.leftHand = Modules.Child("Left Hand Target", go.transform, new Vector3(-0.3f, 1.1f, 0f));
        ik.rightHand = Modules.Child("Right Hand Target", go.transform, new Vector3(0.3f, 1.1f, 0f));
        ik.leftFoot = Modules.Child("Left Foot Target", go.transform, new Vector3(-0.15f, 0f, 0f));
        ik.rightFoot = Modules.Child("Right Foot Target", go.transform, new Vector3(0.15f, 0f, 0f));
        go.AddComponent<SoundCharacter>().soundsSet = surface;
        return dot;
    }

    // A blank model for each CharacterModel the game keeps (Scenes.Characters.cs), in its slot; the other
    // slots are empty. The model brings the animator controller with it.
    private static GameObject[] Models(RuntimeAnimatorController controller)
    {
        GameObject[] models = new GameObject[15];
        for (int i = 0; i < models.Length; i++)
        {
            ModelSelectorSystem.CharacterModel model = (ModelSelectorSystem.CharacterModel)i;
            if (Kept(model))
                models[i] = Engine.BuildAsset(() => BlankModel(model, controller));
        }
        return models;
    }

    // The capsule the player waits in: its floor holds the player up until the run starts, and the
    // spawn platform runs on to where the first module's first platform starts.
    private static SpawnCapsule BuildSpawn(AudioMaterial surface)
    {
        Transform area = Make("Spawn Area").transform;
        area.position = new Vector3(PlayerStart.x, 0f, 0f);
        BoxCollider floor = Add<BoxCollider>("Capsule Floor", area);
        floor.center = new Vector3(0f, -0.45f, 0f);
        floor.size = new Vector3(1.2f, 1f, 2f);
        Modules.Line(area, -2f, 10f, 0f, surface);
        SpawnCapsule capsule = Add<SpawnCapsule>("Capsule", area);
        capsule.capsule = CapsulePart("Capsule Glass", capsule.transform);
        capsule.water = CapsulePart("Capsule Water", capsule.transform);
        capsule.stopParticles = new[] { Add<ParticleSystem>("Bubbles", capsule.transform) };
        capsule.startParticles = new[] { Make("Splash", capsule.transform) };
        capsule.startParticles[0].SetActive(false);
        return capsule;
    }

    private static Animator CapsulePart(string name, Transform parent)
    {
        Animator part = Add<Animator>(name, parent);
        part.runtimeAnimatorController = PlayerAnimator.Plain(name, "Start", "End");
        return part;
    }

    // The level generator with its sector and theme graphics, the theme's background music on it, and
    // the floating origin, a wall 100 units on that sends the player back near 0.
    private static void BuildLevel(Transform rig, AudioMaterial surface)
    {
        LevelGenerator level = Add<LevelGenerator>("Level Generator");
        level.startPoint = Modules.Child("Start Point", level.transform, new Vector3(PlayerStart.x + 8f, 0f, 0f));
        level.sector = Engine.BuildAsset(() => Modules.Sector(surface));
        level.graphics = Engine.BuildAsset(Modules.Graphics);
        level.spawnVariation = level.graphics[0].backgroundOutside;
        level.instancedGraphics = new GraphicsVariation[0];
        BackgroundSoundController music = level.gameObject.AddComponent<BackgroundSoundController>();
        music.ListClips = new BackgroundSoundController.AudioClipList[Prefabs.Themes.Length];
        for (int i = 0; i < music.ListClips.Length; i++)
            music.ListClips[i] = new BackgroundSoundController.AudioClipList { clips = new[] { Prefabs.Clip(Prefabs.Themes[i] + " Background", 60f) } };
        FloatingOrigin origin = Modules.Area(null, "Untagged", new Vector3(100f, 0f, 0f), new Vector3(1f, 1000f, 100f)).AddComponent<FloatingOrigin>();
        origin.name = "Floating Origin";
        origin.axis = Vector3.right;
        origin.moveObjects = new[] { rig };
    }

    // The start menu: Play starts the run (and turns the camera to it), the toggle sets auto jump;
    // the prize, model and config panels are shown from it.
    private static RunnerGeneralUIController BuildMenu(Transform ui, SpawnCapsule capsule, CameraRotateAround rotate)
    {
        RunnerGeneralUIController menu = Add<RunnerGeneralUIController>("Menu", ui);
        Transform t = menu.transform;
        GameObject main = Panel("Main Menu", ui, true);
        GameObject prize = Panel("Prize Screen", ui, false);
        GameObject models = Panel("Model Selection", ui, false);
        GameObject config = Panel("Config Panel", ui, false);
        menu.spawnCapsule = capsule;
        menu.startGroup = Group("Start Group", t, null, main);
        menu.stopGroup = Group("Stop Group", t, main, null);
        menu.prizeShowGroup = Group("Prize Show Group", t, prize, null);
        menu.prizeHideGroup = Group("Prize Hide Group", t, main, prize);
        menu.modelsShowGroup = Group("Models Show Group", t, models, main);
        menu.modelsHideGroup = Group("Models Hide Group", t, main, models);
        menu.configTween = menu.configMenuTween = config.GetComponent<TweenAlpha>();
        menu.configTweener = Shows(config, t, Direction.Toggle);
        menu.autoJumpToggle = Add<UIToggle>("Auto Jump", config.transform);
        menu.autoJumpToggle.onChange.Add(new EventDelegate(menu, "AutoJump"));
        UIButton play = Button("Play", main.transform, menu, "StartGame");
        play.onClick.Add(new EventDelegate(rotate, "OnPlay"));
        Label("Play Label", play.transform, "Play").text = "Play";
        Button("Config", main.transform, menu, "ToggleConfig");
        menu.multiplayerButton = Button("Multiplayer", main.transform, menu, "LoadMultiplayer");
        return menu;
    }

    // The HUD parts the run shows (distance, coins, energy) with their hints, and the score that fills
    // them; the difficulty button sits in the menu.
    private static void BuildHud(Transform ui, Transform menu)
    {
        RunnerTutorialUI hud = Add<RunnerTutorialUI>("HUD", ui);
        Transform t = hud.transform;
        hud.distanceHUD = Shows(Panel("Distance HUD", ui, false), t);
        hud.prizeHUD = Shows(Panel("Coins HUD", ui, false), t);
        hud.energyHUD = Shows(Panel("Energy HUD", ui, false), t);
        hud.distanceHelp = Shows(Panel("Distance Help", ui, false), t);
        hud.prizeHelp = Shows(Panel("Coins Help", ui, false), t);
        hud.energyHelp = Shows(Panel("Energy Help", ui, false), t);
        hud.machineHelp = Shows(Panel("Machine Help", ui, false), t);
        hud.freePrizeHelp = Shows(Panel("Free Prize Help", ui, false), t);
        PlayerScore score = Add<PlayerScore>("Score", ui);
        score.scoreTexts = new[] { Label("Distance", hud.distanceHUD.tweenTarget.transform) };
        score.prizeTexts = new[] { Label("Coins", hud.prizeHUD.tweenTarget.transform) };
        score.otherPlayerScoreTexts = new UILabel[0];
        score.prizeADN = new GameObject[0];
        score.pointsToAdvanceSpeed = new[] { 50f, 150f, 300f };
        UIButton difficulty = Button("Difficulty", menu, score, "UpdateDifficulty");
        score.difficultyText = Label("Difficulty Label", difficulty.transform);
        score.diffAnimator = difficulty.gameObject.AddComponent<Animator>();
        score.tweener = Shows(Panel("Difficulty Locked", menu, false), difficulty.transform);
        score.maxDistanceTransform = Make("Best Distance").transform;
        score.maxScoreText = Add<Text>("Best Distance Text", score.maxDistanceTransform);
        BuildCloud(menu);
    }

    // The player's energy: rolls, roll jumps, dashes and double jumps spend it and it fills again a
    // point at a time. The HUD's energy part shows a bar per point, coloured by how much is left, the
    // count, and the load of the next point.
    private static void BuildEnergy(RunnerTutorialUI hud)
    {
        EnergyBar bar = Built<PlayerDot>().gameObject.AddComponent<EnergyBar>();
        bar.energyConsumption = new[] { 1, 1, 2, 2 };
        bar.maxEnergy = 8;
        bar.energyBarRechargeDelay = 4f;
        bar.rechargeDelayAfterUse = 0.5f;
        Transform part = hud.energyHUD.tweenTarget.transform;
        EnergyUIController ui = Add<EnergyUIController>("Energy", hud.transform);
        ui.energyIndicator = Add<UITexture>("Energy Load", part);
        ui.energyLabel = Label("Energy Count", part);
        ui.energyLabel.text = bar.maxEnergy.ToString();
        ui.tweens = new UIPlayTween[bar.maxEnergy];
        ui.barsColors = new UITexture[bar.maxEnergy];
        for (int i = 0; i < bar.maxEnergy; i++)
        {
            GameObject point = Panel("Energy Bar " + (i + 1), part, true);
            ui.tweens[i] = Shows(point, ui.transform);
            ui.barsColors[i] = point.GetComponent<UITexture>();
        }
        ui.energyBarOverflow = Shows(Panel("Energy Overflow", part, false), ui.transform, Direction.Toggle);
        ui.colors = new[] { Color.red, new Color(1f, 0.8f, 0.2f, 1f), Color.green };
        ui.colorsIndex = new[] { 2, 5, 8 };
    }

    // The cloud buttons of the menu: sign in or out, and the leaderboard and achievements overlays.
    private static void BuildCloud(Transform menu)
    {
        ConnectWithCloud cloud = Add<ConnectWithCloud>("Cloud", menu);
        cloud.connect = Button("Connect", menu, cloud, "Connect").gameObject;
        cloud.disconnect = Button("Disconnect", menu, cloud, "Disconnect").gameObject;
        cloud.scoreboard = Button("Leaderboards", menu, cloud, "ShowLeaderboards");
        cloud.achievements = Button("Achievements", menu, cloud, "ShowAchievements");
    }

    // The pause button and menu, the countdown before the run resumes, and the yes/no alert.
    private static void BuildPause(Transform ui)
    {
        RunnerIngameUIController ingame = Add<RunnerIngameUIController>("Ingame UI", ui);
        Transform t = ingame.transform;
        GameObject menu = Panel("Pause Menu", ui, false);
        GameObject timer = Panel("Resume Timer", ui, false);
        ingame.tweenMenuOpen = Group("Pause Open Group", t, menu, null);
        ingame.tweenMenuClose = Group("Pause Close Group", t, null, menu);
        ingame.tweenBackground = Shows(Panel("Pause Background", ui, false), t, Direction.Toggle);
        ingame.tweenBackgroundSmall = Shows(Panel("Pause Background Small", ui, false), t, Direction.Toggle);
        ingame.mainMixer = Prefabs.Mixer;
        ingame.timeTween = Shows(timer, t);
        ingame.timerLabel = Label("Resume Timer Label", timer.transform);
        ingame.hideOnAlert = Shows(menu, t, Direction.Toggle);
        ingame.alert = Alert(ui);
        Button("Pause", ui, ingame, "PauseGame");
        Button("Resume", menu.transform, ingame, "ResumeGame");
        Button("Restart", menu.transform, ingame, "RestartGame");
        Button("Reset Perspective", menu.transform, ingame, "ResetPerspective");
    }

    // The alert plays its own tween and one panel per AlertYesNo.Alert; it hides itself when it wakes.
    private static AlertYesNo Alert(Transform ui)
    {
        GameObject panel = Panel("Alert", ui, false);
        panel.SetActive(true);
        Shows(panel, null, Direction.Toggle);
        AlertYesNo alert = panel.AddComponent<AlertYesNo>();
        string[] names = System.Enum.GetNames(typeof(AlertYesNo.Alert));
        alert.alerts = System.Array.ConvertAll(names, n => Shows(Panel(n + " Alert", panel.transform, false), panel.transform, Direction.Toggle));
        alert.background = Shows(Panel("Alert Background", ui, false), panel.transform, Direction.Toggle);
        Button("Yes", panel.transform, alert, "OnClickYes");
        Button("No", panel.transform, alert, "OnClickNo");
        return alert;
    }

    // The death screen: it opens when the player dies, offers a revive by ad or coins over the hearts
    // left, and shows the final score when the run ends.
    private static void BuildDeathScreen(Transform ui, RunnerGeneralUIController menu)
    {
        RunnerDeathUIController death = Add<RunnerDeathUIController>("Death UI", ui);
        Transform t = death.transform;
        GameObject screen = Panel("Death Screen", ui, false);
        Label("Death Title", screen.transform, "YouFell").text = "You fell!";
        GameObject buttons = Panel("Revive Buttons", screen.transform, false);
        GameObject final = Panel("Final Score", screen.transform, false);
        GameObject timer = Panel("Revive Timer", ui, false);
        death.controller = menu;
        death.deathShow = Group("Death Show Group", t, screen, null);
        death.deathContinue = Group("Death Continue Group", t, null, screen);
        death.hideButtons = Shows(buttons, t, Direction.Reverse);
        death.hideScore = Group("Hide Score Group", t, null, final);
        death.timeTween = Shows(timer, t);
        death.timerLabel = Label("Revive Timer Label", timer.transform);
        death.adsButton = Button("Revive With Ad", buttons.transform, death, "RespawnWithAds");
        death.cashButton = Button("Revive With Coins", buttons.transform, death, "RespawnWithCoins");
        Button("Give Up", buttons.transform, death, "CancelRespawn");
        // The offer's countdown: a bar that empties once the buttons have shown; when it is empty the
        // offer is given up.
        UIPlayTween countdown = Shows(Panel("Offer Countdown", buttons.transform, false), t);
        countdown.resetOnPlay = true;
        TweenAlpha bar = countdown.tweenTarget.GetComponent<TweenAlpha>();
        bar.from = 1f;
        bar.to = 0f;
        bar.duration = 5f;
        bar.onFinished.Add(new EventDelegate(death, "CancelRespawn"));
        death.hideButtons.onFinished.Add(new EventDelegate(countdown, "Play"));
        death.deathWaitTime = 1f;
        death.respawnWaitTime = 3f;
        death.heartsCam = Add<Camera>("Hearts Camera", screen.transform);
        death.heartsCam.enabled = false;
        death.heartsAnim = Add<Animator>("Hearts", screen.transform);
        death.heartsAnim.runtimeAnimatorController = PlayerAnimator.Plain("Hearts", "HeartIdle");
        death.hearts2 = Make("Two Hearts", death.heartsAnim.transform);
        death.hearts1 = Make("One Heart", death.heartsAnim.transform);
        death.hearts2.SetActive(false);
        death.hearts1.SetActive(false);
        death.multiplayerResult = Label("Match Result", screen.transform);
        death.fadeTween = Shows(Panel("Death Fade", ui, false), t);
        death.clouds = Make("Clouds", ui);
        death.clouds.SetActive(false);
        Built<PlayerScore>().scoreTexts = new[] { Built<PlayerScore>().scoreTexts[0], Label("Final Score Label", final.transform) };
    }

    // A panel that fades in and out, shown or hidden at the start.
    private static GameObject Panel(string name, Transform parent, bool shown)
    {
        GameObject panel = Make(name, parent);
        FadePanel(panel);
        panel.GetComponent<UITexture>().alpha = shown ? 1f : 0f;
        panel.GetComponent<TweenAlpha>().tweenFactor = shown ? 1f : 0f;
        panel.SetActive(shown);
        return panel;
    }

    // A play tween (on its own object under parent, or on the panel itself) that shows the panel when it
    // plays forward and hides and deactivates it when it plays back.
    private static UIPlayTween Shows(GameObject panel, Transform parent, Direction direction = Direction.Forward)
    {
        UIPlayTween play = parent == null ? panel.AddComponent<UIPlayTween>() : Add<UIPlayTween>(panel.name + " Play", parent);
        play.tweenTarget = panel;
        play.playDirection = direction;
        play.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
        play.disableWhenFinished = DisableCondition.DisableAfterReverse;
        return play;
    }

    // The play tweens of a PlayGroup: one shows a panel, one hides another.
    private static PlayGroup Group(string name, Transform parent, GameObject show, GameObject hide)
    {
        PlayGroup group = Add<PlayGroup>(name, parent);
        if (show != null)
            Shows(show, group.transform);
        if (hide != null)
            Shows(hide, group.transform, Direction.Reverse);
        return group;
    }
}
