/*
 * Holds a theme's selectable color variations and its graphic seed, and hands out random prefabs
 * and per-variation settings. Setting SelectedVariation recolors the materials. The random getters
 * avoid repeating the previous pick for each list. GetSharedMaterials builds, once, the
 * template-material list whose order GraphicModule.Init pairs with materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class VariationController : MonoBehaviour
{

	#region EDITOR VARIABLES
	[SerializeField]
	GraphicSeed graphicSeed;

	public bool editInRealTime;

	/// <summary>
	/// One color theme: material and light colors, directional lights, ambient and fog, particles
	/// and sounds.
	/// </summary>
	[System.Serializable]
	public class Variation
	{
		public string name;
		public bool selected;
		public MaterialConfig[] materialColors;
		public PointLight[] lightColors;
		public DirectionalLight[] directionalLightConfig;
		public AmbientSettings ambientVariation;
		public GameObject[] particlesPrefabs;
		public ThemeSoundsController themeSounds;
	}

	[System.Serializable]
	public class MaterialConfig
	{
		[HideInInspector]
		public string name;
		public Color color;

		public MaterialConfig(string n, Color c)
		{
			name = n;
			color = c;
		}
	}

	[System.Serializable]
	public class PointLight
	{
		[HideInInspector]
		public string name;
		public Color color;

		public PointLight(string n, Color c)
		{
			name = n;
			color = c;
		}
	}

	[System.Serializable]
	public class DirectionalLight
	{
		[HideInInspector]
		public string name;
		[HideInInspector]
		public int id;
		public Vector3 eulerAngles;
		public Color color;
		[Range(0, 8)]
		public float intensity;

		/// <summary>
		/// Snapshots a scene light's id, rotation, color and intensity, used as the start state of
		/// a theme fade.
		/// </summary>
		public DirectionalLight(IdentifyDirectionalLight l)
		{
			name = l.gameObject.name;
			id = l.id;
			eulerAngles = l.transform.eulerAngles;
			color = l.DirectionalLight.color;
			intensity = l.DirectionalLight.intensity;
		}
	}

	[System.Serializable]
	public class AmbientSettings
	{
		public Color skyColor;
		public Color equatorColor;
		public Color groundColor;
		[Range(0, 8)]
		public float ambientIntensity;
		public Color fogColor;
		public float fogStartDistance;
		public float fogEndDistance;
		public Color backgroundColor;
	}

	#endregion

	#region RUNTIME VARIABLES

	[SerializeField]
	Variation[] variations;
	/// <summary>
	/// Set through SelectedVariation so the materials are recolored.
	/// </summary>
	private int selectedVariation;

	/**
	 * MATERIALS!!
	 * */
	public Material[] materials;

	int graphicModuleRandom = -1;
	int graphicTransitionModuleRandom = -1;

	List<Material> sharedMaterials;
	bool loadedSharedMates;

	#endregion

	public int SelectedVariation
	{
		get
		{
			return selectedVariation;
		}
		set
		{
			selectedVariation = value;
			ChangeMaterialsRuntime();
		}
	}

	void ChangeMaterialsRuntime()
	{
		// Out-of-range selections leave materials unchanged. Otherwise materialColors[i] goes to
		// materials[i], so materials needs at least as many entries.
		if (selectedVariation >= variations.Length)
			return;
		MaterialConfig[] materialsConfig = variations[selectedVariation].materialColors;
		for (int i = 0; i < materialsConfig.Length; ++i)
			Utiles.SetColor(materials[i], materialsConfig[i].color);
	}


	#region UTILS

	/// <summary>
	/// Read from graphicSeed on every access, so graphicSeed must be assigned before any getter
	/// runs.
	/// </summary>
	[SerializeField]
	GraphicModule[] graphicModules {
		get{
			return graphicSeed.backgrounds;
		}
	}

	[SerializeField]
	GraphicModule[] graphicModulesTransition {
		get{
			return graphicSeed.backgroundsTransitions;
		}
	}

	[SerializeField]
	GraphicSeed.BlockModule[] platforms {
		get{
			return graphicSeed.platforms;
		}
	}

	[SerializeField]
	GraphicSeed.BlockModule[] traps {
		get{
			return graphicSeed.traps;
		}
	}

	public GraphicModule GetRandomGraphicModule(bool transition = false)
	{
		int random = 0;
		// When a transition is requested but none exist, the regular backgrounds are used.
		if (transition && graphicModulesTransition.Length > 0) {
			int c = graphicModulesTransition.Length;
			// Rerolls until the pick differs from the previous one: with 3 modules and a last pick
			// of 1, only 0 or 2 come back. A single module always gives index 0.
			if (c > 1) {
				random = Random.Range(0, c);
				while (random == graphicTransitionModuleRandom)
					random = Random.Range(0, c);
				graphicTransitionModuleRandom = random;
			}
			return graphicModulesTransition[random];
		} else {
			int c = graphicModules.Length;
			if (c > 1) {
				random = Random.Range(0, c);
				while (random == graphicModuleRandom)
					random = Random.Range(0, c);
				graphicModuleRandom = random;
			}
			return graphicModules[random];
		}
	}

	public GraphicModule GetRandomPlatform(int type)
	{
		// type indexes the seed's platform lists, and the pick is written to that entry's
		// lastRandom.
		GraphicSeed.BlockModule pl = platforms[type];

		int random = 0;
		int c = pl.prefabs.Length;
		if (c > 1) {
			random = Random.Range(0, c);
			while (random == pl.lastRandom)
				random = Random.Range(0, c);
			pl.lastRandom = random;
		}

		return pl.prefabs[random];
	}

	public GraphicModule GetRandomTrap(int type)
	{
		GraphicSeed.BlockModule tr = traps[type];

		int random = 0;
		int c = tr.prefabs.Length;
		if (c > 1) {
			random = Random.Range(0, c);
			while (random == tr.lastRandom)
				random = Random.Range(0, c);
			tr.lastRandom = random;
		}

		return tr.prefabs[random];
	}

	public AmbientSettings GetAmbientSettings()
	{
		// selectedVariation must be a valid index, since these getters read it directly.
		return variations[selectedVariation].ambientVariation;
	}

	public ThemeSoundsController GetThemeSound()
	{
		return variations[selectedVariation].themeSounds;
	}

	public DirectionalLight[] GetDirectionalLights()
	{
		return variations[selectedVariation].directionalLightConfig;
	}

	public List<Material> GetSharedMaterials()
	{
		// Built once and cached: the materials of the background modules and of every platform and
		// trap prefab, without duplicates, in first-seen order.
		if (!loadedSharedMates) {
			sharedMaterials = new List<Material>();
			List<GraphicModule> allModules = new List<GraphicModule>();
			allModules.AddRange(graphicModules);

			foreach (GraphicSeed.BlockModule bm in platforms)
				if (bm.prefabs.Length > 0)
					allModules.AddRange(bm.prefabs);
			foreach (GraphicSeed.BlockModule bm in traps)
				if (bm.prefabs.Length > 0)
					allModules.AddRange(bm.prefabs);
			
			foreach (GraphicModule mod in allModules)
				foreach (Material mat in mod.materials)
					if (!sharedMaterials.Contains(mat))
						sharedMaterials.Add(mat);
			
			loadedSharedMates = true;
		}
		
		return sharedMaterials;
	}

	#endregion

}
