using System;
using System.Reflection;
using UnityEngine;

// The level's assets as the project holds them: the sector prefab with two groups of module prefabs for
// each difficulty, the graphics variations of each theme and the blank graphics that dress the modules.
// A module is level content in its plainest working form: platforms (lines seen on screen, a box under
// the ones a state stands on), coins, and the areas that put the player in a state. Modules are 30 units
// long, their first platform starts 2 units in, and their gaps widen with the difficulty.
public static partial class Modules
{
    private const float Length = 30f;

    // A surface of platforms, whose sounds the player's steps take on landing: ground, but the cave's is stone.
    public static AudioMaterial Surface(string name = "Ground")
    {
        AudioMaterial s = ScriptableObject.CreateInstance<AudioMaterial>();
        s.name = name;
        s.WalkSounds = Clips(name + " walk");
        s.RunSounds = Clips(name + " run");
        s.LandSounds = Clips(name + " land");
        s.TakeoffSounds = Clips(name + " takeoff");
        s.ClimbSounds = Clips(name + " climb");
        s.GrabSounds = Clips(name + " grab");
        s.SlideSounds = Clips(name + " slide");
        s.RollSounds = Clips(name + " roll");
        s.CollapsedSounds = Clips(name + " collapsed");
        return s;
    }

    public static AudioClip[] Clips(string name)
    {
        return new[] { Prefabs.Clip(name) };
    }

    // The coin's graphic, taken from the pool by each coin of a module: its glow goes out and its burst
    // shows when it is picked up.
    public static GameObject PrizeGraphics()
    {
        PrizeSettings prize = Scenes.Add<PrizeSettings>("PrizeGraphics");
        prize.animation = prize.gameObject.AddComponent<Animator>();
        prize.particlesToOffEmision = new[] { Scenes.Add<ParticleSystem>("Prize Glow", prize.transform) };
        prize.particlesToOnEmision = new[] { Scenes.Make("Prize Burst", prize.transform) };
        prize.particlesToOnEmision[0].SetActive(false);
        prize.deleayToOff = 0.5f;
        return prize.gameObject;
    }

    public static SectorController Sector(AudioMaterial surface)
    {
        SectorController sector = Scenes.Add<SectorController>("Sector");
        sector.moduleGroups = new[]
        {
            Group("Moves", d => Slide(d, surface), d => Climb(d, surface)),
            Group("Obstacles", d => Crate(d, surface), d => WallAndFall(d, surface)),
            Traps(surface),
            Group("Falls", d => FallShaft(d, surface, FallCoin())),
        };
        return sector;
    }

    private static ModuleSeed Group(string name, params Func<int, ModuleController>[] modules)
    {
        ModuleSeed seed = ScriptableObject.CreateInstance<ModuleSeed>();
        seed.name = name;
        seed.modulesEasy = Array.ConvertAll(modules, m => m(0));
        seed.modulesMedium = Array.ConvertAll(modules, m => m(1));
        seed.modulesAdvanced = Array.ConvertAll(modules, m => m(2));
        seed.modulesExpert = Array.ConvertAll(modules, m => m(3));
        return seed;
    }

    private static float Gap(int difficulty)
    {
        return 2f + difficulty;
    }

    // A roll anywhere, then a slide down a floored platform.
    private static ModuleController Slide(int d, AudioMaterial surface)
    {
        ModuleController m = Module("Slide", d, 0f);
        Line(m.transform, 2f, 10f, 0f, surface);
        Coin(m.transform, new Vector3(6f, 1f, 0f));
        Line(m.transform, 10f + Gap(d), Length, 0f, surface, true);
        // The area slides along its negative right, so it is turned to send the player forward.
        Area(m.transform, "Slide", new Vector3(18f + Gap(d), 1.5f, 0f), new Vector3(8f, 3f, 2f)).transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        return Finish(m);
    }

    // The climb area makes the player leap for the ledge above, hang and move along it until the area
    // ends, then pull up and run on.
    private static ModuleController Climb(int d, AudioMaterial surface)
    {
        ModuleController m = Module("Climb", d, 0f);
        Line(m.transform, 2f, 14f, 0f, surface);
        Area(m.transform, "Climb", new Vector3(12.75f, 2f, 0f), new Vector3(3.5f, 4f, 2f));
        Line(m.transform, 11f, 20f, 2.4f, surface);
        Coin(m.transform, new Vector3(17f, 3.4f, 0f));
        Line(m.transform, 20f + Gap(d), Length, 0f, surface);
        return Finish(m);
    }

    // A crate on a rail behind the track, pushed until a stopper holds it and the player walks out of
    // its area.
    private static ModuleController Crate(int d, AudioMaterial surface)
    {
        ModuleController m = Module("Crate", d, 0f);
        Line(m.transform, 2f, 20f, 0f, surface, true);
        Coin(m.transform, new Vector3(6f, 1f, 0f));
        Transform crate = Child("Crate", m.transform, new Vector3(12f, 0.5f, 1.5f));
        crate.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        crate.gameObject.AddComponent<BoxCollider>();
        Mechanism mechanism = crate.gameObject.AddComponent<Mechanism>();
        mechanism.endTransform = Child("EndPoint", crate, new Vector3(3f, 0f, 0f));
        mechanism.limitDisplacement = false;
        mechanism.returnToStart = false;
        Area(crate, "PushPull", new Vector3(-1.2f, 0.5f, -1.5f), new Vector3(1.4f, 2f, 1f)).AddComponent<PullPushArea>();
        Child("Stopper", m.transform, new Vector3(16f, 0.5f, 1.5f)).gameObject.AddComponent<BoxCollider>();
        Line(m.transform, 20f + Gap(d), Length, 0f, surface, true);
        return Finish(m);
    }

    // A wall to touch, then the end of the ground: the jump falls through the fall area to a floor 6
    // units lower, where the next module starts.
    private static ModuleController WallAndFall(int d, AudioMaterial surface)
    {
        ModuleController m = Module("Wall and Fall", d, -6f);
        Line(m.transform, 2f, 14f, 0f, surface);
        Coin(m.transform, new Vector3(5f, 1f, 0f));
        Area(m.transform, "Touch", new Vector3(9f, 1f, 0f), new Vector3(1f, 2f, 2f));
        Area(m.transform, "Fall", new Vector3(19f, -1.75f, 0f), new Vector3(10f, 2.5f, 4f));
        Line(m.transform, 14f + Gap(d), Length, -6f, surface);
        return Finish(m);
    }

    private static ModuleController Module(string name, int difficulty, float endHeight)
    {
        ModuleController m = Scenes.Add<ModuleController>(name + " " + difficulty);
        m.endPoint = Child("End Point", m.transform, new Vector3(Length, endHeight, 0f));
        Child("Background", m.transform, Vector3.forward * 10f).gameObject.AddComponent<GraphicController>();
        // Where a revive puts the player once the module is entered: on its first platform.
        Child("CheckPoint", m.transform, new Vector3(3f, 0.05f, 0f)).gameObject.AddComponent<CheckPoint>();
        return m;
    }

    // What the editor's "Get All" button fills in.
    private static ModuleController Finish(ModuleController m)
    {
        m.graphicControllers = m.GetComponentsInChildren<GraphicController>(true);
        m.platforms = m.GetComponentsInChildren<Platform>();
        m.traps = new TrapGraphicController[0];
        return m;
    }

    // A platform whose line runs from x = from to x = to at the height y; the platform object is the
    // centre of a unit-high box whose top is that line, and a solid one has that box.
    public static Platform Line(Transform parent, float from, float to, float y, AudioMaterial surface, bool solid = false)
    {
        Transform t = Child("Platform", parent, new Vector3((from + to) / 2f, y - 0.5f, 0f));
        t.gameObject.layer = Layers.Ground;
        Child("LineOrigin", t, new Vector3((from - to) / 2f, 0.5f, 0f));
        Child("LineEnd", t, new Vector3((to - from) / 2f, 0.5f, 0f));
        if (solid)
            t.gameObject.AddComponent<BoxCollider>().size = new Vector3(to - from, 1f, 1f);
        Platform p = t.gameObject.AddComponent<Platform>();
        p.soundSet = surface;
        return p;
    }

    public static GameObject Area(Transform parent, string tag, Vector3 at, Vector3 size)
    {
        Transform t = Child(tag + " Area", parent, at);
        t.gameObject.tag = tag;
        t.gameObject.layer = Layers.Triggers;
        BoxCollider box = t.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return t.gameObject;
    }

    private static void Coin(Transform parent, Vector3 at)
    {
        RunnerTreasure coin = Child("Coin", parent, at).gameObject.AddComponent<RunnerTreasure>();
        coin.gameObject.layer = Layers.Triggers;
        coin.GetComponent<BoxCollider>().isTrigger = true;
    }

    public static Transform Child(string name, Transform parent, Vector3 at)
    {
        Transform t = Scenes.Make(name, parent).transform;
        t.localPosition = at;
        return t;
    }

    // Each theme has an outdoor and an indoor variation (the background types 0 and 2), coloured apart,
    // over one graphic seed.
    public static GraphicsVariation[] Graphics()
    {
        GraphicSeed seed = Seed();
        Color[] tints = { Color.green, Color.yellow, Color.cyan };
        GraphicsVariation[] themes = new GraphicsVariation[Prefabs.Themes.Length];
        for (int i = 0; i < themes.Length; i++)
            themes[i] = new GraphicsVariation
            {
                name = Prefabs.Themes[i],
                backgroundOutside = Variation(Prefabs.Themes[i] + " Outside", seed, tints[i]),
                backgroundInside = Variation(Prefabs.Themes[i] + " Inside", seed, tints[i] * 0.4f),
            };
        return themes;
    }

    private static GraphicSeed Seed()
    {
        GraphicSeed seed = ScriptableObject.CreateInstance<GraphicSeed>();
        seed.backgrounds = new[] { Graphic("Background") };
        seed.backgroundsTransitions = new GraphicModule[0];
        GraphicModule platform = Graphic("Platform Graphic");
        foreach (GraphicSeed.BlockModule b in seed.platforms)
            b.prefabs = new[] { platform };
        foreach (GraphicSeed.BlockModule b in seed.traps)
            b.prefabs = new GraphicModule[0];
        return seed;
    }

    private static GraphicModule Graphic(string name)
    {
        GraphicModule g = Scenes.Add<GraphicModule>(name);
        g.materials = new[] { new Material(Shader.Find("Standard")) { name = name } };
        g.lightsMask = new GraphicModule.LightController[0];
        g.renderersByMaterial = new GraphicModule.MaterialRenderers[0];
        return g;
    }

    private static VariationController Variation(string name, GraphicSeed seed, Color colour)
    {
        VariationController v = Scenes.Add<VariationController>(name);
        VariationController.Variation look = new VariationController.Variation
        {
            name = name,
            materialColors = new[] { new VariationController.MaterialConfig("Background", colour) },
            lightColors = new VariationController.PointLight[0],
            directionalLightConfig = new VariationController.DirectionalLight[0],
            ambientVariation = new VariationController.AmbientSettings { skyColor = colour, equatorColor = colour, groundColor = colour, ambientIntensity = 1f, fogColor = colour, fogStartDistance = 50f, fogEndDistance = 300f, backgroundColor = colour },
            particlesPrefabs = new GameObject[0],
        };
        Serialized(v, "graphicSeed", seed);
        Serialized(v, "variations", new[] { look });
        v.materials = new[] { new Material(Shader.Find("Standard")) };
        return v;
    }

    // A private [SerializeField] field, set as the scene file sets it.
    public static void Serialized(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
