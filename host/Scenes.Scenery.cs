using AnimationOrTween;
using UnityEngine;

// The main scene's parts around the run: the tilt's warnings, the character beside the capsule that
// answers the tilt, the camera's effects, the scene's sounds, the boats and clouds, the dust, the sky,
// the title and the "Views" modules of the track.
public static partial class Scenes
{
    private static void BuildScenery()
    {
        Transform ui = Built<RunnerGeneralUIController>().transform.parent;
        Camera3D view = Built<Camera3D>();
        BuildTiltWarnings(ui);
        BuildKidu(view);
        BuildCameraEffects(ui, view.GetComponent<Camera>());
        BuildSceneSounds();
        BuildSky(view.transform.parent);
        Dust(Built<LevelGenerator>().sector.moduleGroups[0].modulesEasy[0].platforms[0].soundSet);
        RenderSettings.skybox = new Material(Shader.Find("Skybox/6 Sided Blend")) { name = "Sky" };
        Modules.AddViews(Built<LevelGenerator>(), RenderSettings.skybox);
        BuildTitle();
    }

    // The particle prefabs of the track's surface, which ParticlesBehaviour plays under the player's steps.
    private static void Dust(AudioMaterial surface)
    {
        surface.MoveParticle = Engine.BuildAsset(() => Add<ParticleSystem>("Run Dust").gameObject);
        surface.LandParticle = Engine.BuildAsset(() => Add<ParticleSystem>("Land Dust").gameObject);
        surface.SlideParticle = Engine.BuildAsset(() => Add<ParticleSystem>("Slide Dust").gameObject);
    }

    // The title over the main menu plays one of its animations now and then: TitleRandom's trigger
    // picks the one its RandomAnim names, which goes back to the idle when it ends.
    private static void BuildTitle()
    {
        Transform menu = GameObject.Find("Main Menu").transform;
        Animator title = Add<Animator>("Title", menu);
        RuntimeAnimatorController c = new RuntimeAnimatorController { name = "Title" };
        AnimatorState idle = c.AddState(0, "Title Idle", 1f, ScriptableObject.CreateInstance<TitleRandom>());
        for (int i = 0; i < 5; i++)
        {
            AnimatorState play = c.AddState(0, "Title " + i, 1f);
            c.AddTransition(idle, play, "Random").When("RandomAnim", AnimatorConditionMode.Equals, i);
            c.AddTransition(play, idle, null, exitTime: 1f);
        }
        title.runtimeAnimatorController = c;
        UILabel label = Label("Title Label", title.transform, "Title");
        label.text = "Runner";
        label.gameObject.AddComponent<NGUIColorSet>().color = new Color(1f, 0.8f, 0.2f, 1f);
    }

    // The boats and clouds of the Resources pools.
    public static void RegisterScenery()
    {
        for (int i = 1; i <= 4; i++)
        {
            string boat = "Boat " + i;
            Resources.Register(boat, () => Make(boat));
        }
        for (int i = 1; i <= 3; i++)
        {
            string cloud = "Cloud " + i;
            Resources.Register(cloud, () => Make(cloud));
        }
    }

    // Far behind the track, under the rig so they stay in view, boats sail along a river from left to
    // right and clouds drift above; both are taken from their pools and given back past the end.
    private static void BuildSky(Transform rig)
    {
        BoatSpawner boats = Spawner<BoatSpawner>("Boat Spawner", rig, 0f, 10f);
        boats.maxBoats = 4;
        boats.preWarm = true;
        boats.followCurveDirection = true;
        boats.boatRotationSpeed = 2f;
        CloudsSpawner clouds = Spawner<CloudsSpawner>("Clouds Spawner", rig, 60f, 4f);
        clouds.resourcesNames = new[] { "Cloud 1", "Cloud 2", "Cloud 3" };
        clouds.maxBoats = 6;
        clouds.preWarm = true;
        clouds.randomRotation = true;
        clouds.resourcesScale = 5f;
    }

    public static T Spawner<T>(string name, Transform rig, float height, float speed) where T : BoatSpawner
    {
        T spawner = Add<T>(name, rig);
        spawner.transform.localPosition = new Vector3(0f, height - 10f, 150f);
        spawner.transform.localScale = new Vector3(300f, 1f, 300f);
        spawner.start = Modules.Child("Start", spawner.transform, new Vector3(-1f, 0f, 0f));
        spawner.end = Modules.Child("End", spawner.transform, new Vector3(1f, 0f, 0f));
        spawner.curveY = new AnimationCurve(new Keyframe(-1f, 0f), new Keyframe(1f, 0f));
        spawner.curveZ = new AnimationCurve(new Keyframe(-1f, 0f), new Keyframe(0f, 30f), new Keyframe(1f, 0f));
        spawner.boatSpeed = speed;
        spawner.minDelayBetweeenBoats = 4f;
        spawner.maxDelayBetweeenBoats = 10f;
        return spawner;
    }

    // Near the tilt's limit the warning fades in and the screen's edge slides in against the view.
    private static void BuildTiltWarnings(Transform ui)
    {
        UILabel warning = Label("Tilt Warning", ui, "TiltWarning");
        warning.gameObject.AddComponent<NGUIColorSet>().color = Color.red;
        warning.text = "Hold the phone straighter";
        warning.alpha = 0f;
        LimitIndicator limit = warning.gameObject.AddComponent<LimitIndicator>();
        limit.alphaX = limit.alphaY = 120f / 180f;
        UITexture edge = Add<UITexture>("Screen Limit", ui);
        edge.gameObject.AddComponent<Animator>().runtimeAnimatorController = PlayerAnimator.Plain("Screen Limit", "Limit");
        edge.gameObject.AddComponent<ScreenLimit>();
    }

    // The character beside the capsule: it stands up and shows its subtitle while the phone is held
    // still, and turns to follow the tilt otherwise.
    private static void BuildKidu(Camera3D view)
    {
        KiduController kidu = Add<KiduController>("Kidu");
        kidu.transform.position = PlayerStart + new Vector3(6f, 0f, 6f);
        kidu.kidu = Add<Animator>("Kidu Model", kidu.transform);
        kidu.kidu.runtimeAnimatorController = PlayerAnimator.Plain("Kidu", "Idle");
        kidu.subtitle = Add<Animator>("Kidu Subtitle", kidu.transform);
        kidu.subtitle.runtimeAnimatorController = PlayerAnimator.Plain("Kidu Subtitle", "Hidden", "SubtitleIn", "SubtitleOut");
        kidu.paramNameX = "X";
        kidu.paramNameY = "Y";
        kidu.subtitleIn = "SubtitleIn";
        kidu.subtitleOut = "SubtitleOut";
        kidu.deadZone = 0.08f;
        kidu.deadZoneTimer = 1f;
        kidu.cam = view;
    }

    // The fall stop beyond the screen's edges, the distance the player has covered, and the death flash.
    private static void BuildCameraEffects(Transform ui, Camera main)
    {
        if (Built<PlayerDot>() != null)
        {
            PreventInfinityFalling stop = Add<BoxCollider>("Edge Stop", main.transform).gameObject.AddComponent<PreventInfinityFalling>();
            stop.transform.localPosition = new Vector3(0f, -40f, 20f);
            stop.left = Modules.Child("Left Edge", main.transform, new Vector3(-14f, 0f, 20f));
            stop.right = Modules.Child("Right Edge", main.transform, new Vector3(14f, 0f, 20f));
            stop.mask = 1 << Layers.Ground;
            Modules.Child("Distance Traveled", null, PlayerStart).gameObject.AddComponent<DistanceTraveled>();
        }
        DeathEffect death = Add<DeathEffect>("Death Effect", ui);
        GameObject flash = Panel("Death Flash", ui, false);
        death.show = Shows(flash, death.transform);
        death.hide = Shows(flash, death.transform, Direction.Reverse);
    }

    // The wind over the scene and the interface's treasure and prize sounds.
    private static void BuildSceneSounds()
    {
        AmbientSoundController ambient = Add<AmbientSoundController>("Ambient Sound");
        ambient.AmbientClips = new[] { Prefabs.Clip("Wind", 30f), Prefabs.Clip("Birds", 30f) };
        GUISoundsController gui = Add<GUISoundsController>("GUI Sounds");
        gui.TreasureFoundClips = Modules.Clips("Treasure Found");
        gui.AllTreasureFoundClips = Modules.Clips("All Treasures Found");
        gui.CountAwardsClips = Modules.Clips("Count Awards");
    }
}
