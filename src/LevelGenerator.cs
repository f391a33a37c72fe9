/*
 * Builds the running level when the game starts and restores the scene lighting when it stops, as
 * a listener registered with GameState in Awake. On start it clones each non-null graphics
 * variation of the selected theme once, giving each clone its own copies of the materials. It then
 * either runs the tutorial from the start point or requests the first sector; TutorialEnd hands
 * over to sector generation once the tutorial ends. Awake has to run before any start, because it
 * creates the object pool that the generator classes reach through the static pool field.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGenerator : MonoBehaviour, IGameState {

    static LevelGenerator instance;
    /// <summary>
    /// Shared by the generator classes; a new pool replaces it each time Awake runs.
    /// </summary>
    public static PoolInstanceIDManager pool;
    public static int theme;

    public SectorController sector;
    public VariationController spawnVariation;
    public GraphicsVariation[] graphics;
    public GraphicsVariation[] instancedGraphics;
    public Transform startPoint;
    public GameObject triggerPrefab;
    public TutorialController firstTutorial;

    int graphicIndex;
    SectorController activeSector;
    Vector3 initStartPoint;

    void Awake()
    {
        LevelGenerator.instance = this;
        // Saved once, so each new game can put the start point back after a tutorial has moved it.
        initStartPoint = startPoint.position;
        GameState.AddListener(this);
        pool = new PoolInstanceIDManager();
        pool.Init();
    }

    public void OnGameStart()
    {
        startPoint.position = initStartPoint;
        if (instancedGraphics == null || instancedGraphics.Length == 0)
            instancedGraphics = new GraphicsVariation[graphics.Length];
        // Each theme covers five consecutive models. Model 7 gives 7 / 5 = 1 by integer division,
        // so models 5 to 9 share index 1.
        theme = graphicIndex = (GlobalConfig.SelectedModel()/5);
        for(int i=0; i<graphics[graphicIndex].variations; i++)
        {
            VariationController variation = graphics[graphicIndex].Get(i);
            if (variation == null) continue;
            List<Material> sharedMaterials = variation.GetSharedMaterials();
            if (instancedGraphics[graphicIndex] == null)
                instancedGraphics[graphicIndex] = new GraphicsVariation();
            // Clones are cached in instancedGraphics and kept across games, so a variation is
            // instantiated only the first time its slot is empty.
            if (instancedGraphics[graphicIndex].Get(i) == null)
            {
                VariationController instancedGraphic = Instantiate(variation);
                instancedGraphics[graphicIndex].Set(i, instancedGraphic);
                //usar Instancia como padre de todos
                instancedGraphic.transform.parent = this.transform;
                List<Material> instancedMaterials = new List<Material>();
                foreach(Material m in sharedMaterials)
                {
                    // Copies each shared material, so changes made to the clone's materials leave
                    // the project assets untouched.
                    Material mInstanced = new Material(m);
                    mInstanced.name += " (Instance)";
                    instancedMaterials.Add(mInstanced);
                }
                instancedGraphic.materials = instancedMaterials.ToArray();
                instancedGraphic.SelectedVariation = 0;
            }
        }

        // While connected to the network the tutorial is skipped and sector generation starts
        // directly.
        if (GlobalConfig.Tutorial() && !NetworkManager.connected)
        {
            pool.GetObject(firstTutorial.gameObject).GetComponent<TutorialController>().Init(startPoint.position, instancedGraphics[graphicIndex], null);
            TutorialDisplayer.Show();
        }else {
            InstantiateSector();
        }
    }

    void InstantiateSector()
    {
        activeSector = pool.GetObject(sector.gameObject).GetComponent<SectorController>();
        activeSector.transform.parent = RuntimeObjectHolder.instance;
        activeSector.Init(instancedGraphics[graphicIndex]);

        // Inicializar primer módulo
        activeSector.InitNextModule(startPoint.position);
    }

    public void OnGameStop()
    {
        pool.Destroy();
        Camera cam = Camera.main;
        // Returns the scene to the spawn variation's ambient, fog, background and directional
        // light settings. Each light config is matched to a scene light by id, stopping at the
        // first match.
        VariationController.AmbientSettings ambient = spawnVariation.GetAmbientSettings();
        IdentifyDirectionalLight[] lights = FindObjectsOfType<IdentifyDirectionalLight>();
        VariationController.DirectionalLight[] lightsConfig = spawnVariation.GetDirectionalLights();

        RenderSettings.ambientSkyColor = ambient.skyColor;
        RenderSettings.ambientEquatorColor = ambient.equatorColor;
        RenderSettings.ambientGroundColor = ambient.groundColor;
        RenderSettings.ambientIntensity = ambient.ambientIntensity;
        RenderSettings.fogColor = ambient.fogColor;
        RenderSettings.fogStartDistance = ambient.fogStartDistance;
        RenderSettings.fogEndDistance = ambient.fogEndDistance;
        cam.backgroundColor = ambient.backgroundColor;

        for(int c=0;  c<lightsConfig.Length; c++)
        {
            VariationController.DirectionalLight lightConfig = lightsConfig[c];
            for(int i=0; i<lights.Length; i++)
                if (lightConfig.id == lights[i].id)
                {
                    Light dir = lights[i].DirectionalLight;
                    dir.transform.eulerAngles = lightConfig.eulerAngles;
                    dir.color = lightConfig.color;
                    dir.intensity = lightConfig.intensity;
                    break;
                }
        }

        Resources.UnloadUnusedAssets();
    }

    void OnTutiralEnd(TutorialController module)
    {
        GlobalConfig.SaveTutorial(false);
        if (!Trollpants.CloudOnce.Achievements.PerformAllActions.IsUnlocked)
            Trollpants.CloudOnce.Achievements.PerformAllActions.Unlock();
		// Set player initial position
        startPoint.position = module.endPointPass.position;
        // The first sector starts where the tutorial's endPointPass lies, so the run carries on
        // from that spot.
        InstantiateSector();
        // Player controls
        PlayerDot.instance.GetComponent<TutorialPlayerController>().enabled = false;
        PlayerDot.instance.GetComponent<PlayerController>().enabled = true;
        TutorialDisplayer.Hide();
        RunnerTutorialUI.ShowDistance();
    }

    [EditorButton]
    void Tutorial()
    {
        // Inspector button; writes the string value straight to PlayerPrefs under the tutorial
        // key.
        PlayerPrefs.SetString("tutorial", "true");
    }

    public static void TutorialEnd(TutorialController module)
    {
        instance.OnTutiralEnd(module);
    }

    public static void OnModelLoaded()
    {
        // May be called before any generator has woken; in that case it does nothing. The theme
        // index uses the same five-models-per-theme division as OnGameStart.
        if (instance == null) return;
        int graphicIndex = (GlobalConfig.SelectedModel()/5);
        instance.GetComponent<BackgroundSoundController>().PlayBackgroundSound(graphicIndex);
    }

    /// <summary>
    /// Pause and resume need no work here; they exist only to satisfy IGameState.
    /// </summary>
    public void OnGamePause() {}
    public void OnGameResume() {}
}
