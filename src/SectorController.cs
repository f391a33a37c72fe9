/*
 * Chooses and places level modules one after another for the active sector, and blends the scene
 * lighting when the background type changes. Init stores the graphics variation, shuffles the
 * order of module groups and clears the per-group memory of recent picks. InitNextModule then
 * takes a prefab from GetRandom, places an instance through the pool, and counts down the modules
 * left before the background alternates. ModuleController reaches the active sector through the
 * static GenerateNextModule, which also starts the lighting blend. Random choices run under
 * Utiles.seed, and the seed read beforehand is put back afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SectorController : MonoBehaviour {

	static SectorController instance;
    public Transform endPoint;

    public ModuleSeed[] moduleGroups;
    int[] groupOrder;
    int currentGroup;
    int[][] lastModule;
    GraphicsVariation graphic;
    /// <summary>
    /// Static and set to -1 only here, so after the first Init the background type and its
    /// countdown carry over to later sectors.
    /// </summary>
    static int backgroundType = -1;
    static int bgCount = 2; 
    int prevSeed1;
    int prevSeed2;

    public void Init(GraphicsVariation graphic)
    {
        if (backgroundType == -1)
        {
            backgroundType = 0;
            bgCount = Random.Range(2, 10);
        }
		instance = this;
        this.graphic = graphic;
        SetGroupOrder();

        // One row per group with four difficulty slots, each holding the last module index picked
        // there; -1 means none has been picked yet.
        lastModule = new int[moduleGroups.Length][];

        for (int i=0; i<moduleGroups.Length; i++)
        {
            lastModule[i] = new int[4];
            for (int j=0; j<4; j++)
                lastModule[i][j] = -1;
        }
    }

    public ModuleController InitNextModule(Vector3 startPosition)
    {
        ModuleController module = LevelGenerator.pool.GetObject(GetRandom()).GetComponent<ModuleController>();
        module.Init(startPosition, graphic, backgroundType);
        endPoint = module.endPoint;
        bgCount--;
        if (bgCount <= 0)
        {
            // Background types alternate between 0 and 2. With bgCount at 1, this module brings it
            // to 0, the type flips, and the new count is 2 to 9 for type 0 or 2 to 5 for type 2,
            // since the integer Random.Range excludes its maximum.
            backgroundType = backgroundType == 0 ? 2 : 0;
            bgCount = Random.Range(2, backgroundType == 0 ? 10 : 6);
        }
        return module;
    }

    GameObject GetRandom()
    {
        // Reads the global seed and swaps in Utiles.seed; the read value is put back before
        // returning.
        prevSeed2 = Random.seed;
        Random.seed = Utiles.seed;

        // Every group in the order has been used, so a fresh shuffle begins.
        if (currentGroup >= groupOrder.Length)
        {
            currentGroup = 0;
            SetGroupOrder();
        }

        int difficulty = PlayerScore.Speed;

        // Each step lowers the difficulty by one with a 25% chance and stops at the first miss.
        // From speed 2 the result is 2 with 75%, 1 with about 19% and 0 with about 6%.
        while (difficulty > 0)
        {
            if (Random.Range(0f, 1f) < 0.25f)
                difficulty--;
            else
                break;
        }

        bool error = false;
        // Skips groups that have no modules at this difficulty. The first wrap reshuffles and sets
        // error. A second wrap follows a full pass with no match, so it logs and stops searching.
        while (moduleGroups[groupOrder[currentGroup]].GetModules(difficulty) == null)
        {
            currentGroup++;
            if (currentGroup >= groupOrder.Length)
            {
                currentGroup = 0;
                SetGroupOrder();
                if (error)
                {
                    Debug.LogError("No hay modulos con dificultad "+difficulty);
                    break;
                }
                error = true;
            }
        }
        int modules = moduleGroups[groupOrder[currentGroup]].GetModules(difficulty).Length;
        int moduleInt = Random.Range(0, modules);

        // With more than one module, draws again until the index differs from the last pick for
        // this group slot and difficulty, so the same module does not come twice in a row there.
        if (modules > 1)
        {
            int previo = lastModule[currentGroup][difficulty];
            while (previo == moduleInt)
            {
                moduleInt = Random.Range(0, modules);
            }
            lastModule[currentGroup][difficulty] = moduleInt;
        }

        Random.seed = prevSeed2;
        // The post-increment moves on to the next group in the order for the following call.
        return moduleGroups[groupOrder[currentGroup++]].GetModules(difficulty)[moduleInt].gameObject;
    }

    /// <summary>
    /// Shuffles the group indices into a permutation by rejection sampling, and keeps the new first
    /// entry different from the last entry of the previous order so groups do not repeat across the
    /// boundary. A single group has no other to take, so it follows itself.
    /// </summary>
    void SetGroupOrder()
    {
        prevSeed1 = Random.seed;
        Random.seed = Utiles.seed;

        int groupCount = moduleGroups.Length;
        
        int prevValue = -1;
        if (groupOrder != null && groupOrder.Length > 0)
        {
            prevValue = groupOrder[groupOrder.Length - 1];
        }
        groupOrder = new int[groupCount];

        int r;
        for (int i = 0; i < groupCount; i++)
        {
            r = Random.Range(0, groupCount);
            // -10 matches no group index, so the slot being filled is ignored by the j <= i scan.
            groupOrder[i] = -10;

            while (true)
            {
                // True while r is unused; it turns false on a clash.
                bool isUnused = true;
                for (int j = 0; j <= i; j++)
                    if (r == groupOrder[j] || (i == 0 && r == prevValue && groupCount > 1))
                        isUnused = false;

                if (isUnused)
                    break;
                else
                    r = Random.Range(0, groupCount);
            }
            groupOrder[i] = r;

        }
        Random.seed = prevSeed1;
    }

    public static ModuleController GenerateNextModule(Vector3 startPosition, int backgroundType)
    {
        // Stops any unfinished blend, so only one coroutine writes the lighting at a time.
        instance.StopAllCoroutines();
        instance.StartCoroutine(instance.OnChangeSector(backgroundType));
        return instance.InitNextModule(startPosition);
    }

    IEnumerator OnChangeSector(int backgroundType)
    {
        // Captures the current values as the starting point, so a blend can begin from wherever an
        // interrupted one stopped.
        ThemeSoundsController.ThemeChange(backgroundType);
        Color skyColor = RenderSettings.ambientSkyColor, 
            equatorColor = RenderSettings.ambientEquatorColor,  
            groundColor = RenderSettings.ambientGroundColor;
        float ambientIntensity = RenderSettings.ambientIntensity;
        Color fogColor = RenderSettings.fogColor;
        float fogStartDistance = RenderSettings.fogStartDistance;
        float fogEndDistance = RenderSettings.fogEndDistance;

        Camera cam = Camera.main;
        Color backgroundColor = cam.backgroundColor;

        VariationController.AmbientSettings ambient = graphic.Get(backgroundType).GetAmbientSettings();
        IdentifyDirectionalLight[] lights = FindObjectsOfType<IdentifyDirectionalLight>();
        VariationController.DirectionalLight[] lightsConfig = graphic.Get(backgroundType).GetDirectionalLights();
        // Snapshots each scene light, in the same order as lights, as the starting pose for the
        // rotation, colour and intensity blends.
        VariationController.DirectionalLight[] currentConfig = new VariationController.DirectionalLight[lights.Length];
        for(int i=0; i<lights.Length; i++)
        {
            currentConfig[i] = new VariationController.DirectionalLight(lights[i]);
        }

        float startTime = Time.time;
        // Steps about 30 times a second for 2 seconds; after 1 s, lerp is 0.5. The wait comes
        // before each update, so the last pass runs with elapsed at or past 2 s and the clamped
        // Lerp calls land exactly on the target.
        while (Time.time-startTime < 2f)
        {
            yield return new WaitForSeconds(0.03333333f);
            float lerp = (Time.time - startTime)/2f;
            RenderSettings.ambientSkyColor = Color.Lerp(skyColor, ambient.skyColor, lerp);
            RenderSettings.ambientEquatorColor = Color.Lerp(equatorColor, ambient.equatorColor, lerp);
            RenderSettings.ambientGroundColor = Color.Lerp(groundColor, ambient.groundColor, lerp);
            RenderSettings.ambientIntensity = Mathf.Lerp(ambientIntensity, ambient.ambientIntensity, lerp);
            RenderSettings.fogColor = Color.Lerp(fogColor, ambient.fogColor, lerp);
            RenderSettings.fogStartDistance = Mathf.Lerp(fogStartDistance, ambient.fogStartDistance, lerp);
            RenderSettings.fogEndDistance = Mathf.Lerp(fogEndDistance, ambient.fogEndDistance, lerp);
            cam.backgroundColor = Color.Lerp(backgroundColor, ambient.backgroundColor, lerp);

            for (int i = 0; i < lightsConfig.Length; i++)
            {
                VariationController.DirectionalLight lightConfig = lightsConfig[i];
                // Lights are matched by id; a config with no matching light is skipped.
                for (int j = 0; j < lights.Length; j++)
                    if (lightConfig.id == lights[j].id)
                    {
                        VariationController.DirectionalLight currentLightConfig = currentConfig[j];
                        Light dir = lights[j].DirectionalLight;
                        dir.transform.rotation = Quaternion.Lerp(Quaternion.Euler(currentLightConfig.eulerAngles), Quaternion.Euler(lightConfig.eulerAngles), lerp);
                        dir.color = Color.Lerp(currentLightConfig.color, lightConfig.color, lerp);
                        dir.intensity = Mathf.Lerp(currentLightConfig.intensity, lightConfig.intensity, lerp);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Applies the current background type's ambient, fog, background colour and light settings at
    /// once, without a blend.
    /// </summary>
    void ChangeAmbient()
    {
        Camera cam = Camera.main;
        VariationController.AmbientSettings ambient = graphic.Get(backgroundType).GetAmbientSettings();
        IdentifyDirectionalLight[] lights = FindObjectsOfType<IdentifyDirectionalLight>();
        VariationController.DirectionalLight[] lightsConfig = graphic.Get(backgroundType).GetDirectionalLights();

        RenderSettings.ambientSkyColor = ambient.skyColor;
        RenderSettings.ambientEquatorColor = ambient.equatorColor;
        RenderSettings.ambientGroundColor = ambient.groundColor;
        RenderSettings.ambientIntensity = ambient.ambientIntensity;
        RenderSettings.fogColor = ambient.fogColor;
        RenderSettings.fogStartDistance = ambient.fogStartDistance;
        RenderSettings.fogEndDistance = ambient.fogEndDistance;
        cam.backgroundColor = ambient.backgroundColor;

        for (int c = 0; c < lightsConfig.Length; c++)
        {
            VariationController.DirectionalLight lightConfig = lightsConfig[c];
            for (int i = 0; i < lights.Length; i++)
                if (lightConfig.id == lights[i].id)
                {
                    Light dir = lights[i].DirectionalLight;
                    dir.transform.eulerAngles = lightConfig.eulerAngles;
                    dir.color = lightConfig.color;
                    dir.intensity = lightConfig.intensity;
                    break;
                }
        }
    }
}
