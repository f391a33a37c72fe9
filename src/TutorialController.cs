/*
 * Drives one tutorial segment that is spawned from the pool, chains to the next segment and
 * recycles the previous one. Awake registers the platforms, builds a trigger box over the segment
 * and loads the prefabs used to repeat or advance. Init places the segment and themes its
 * graphics, platforms and traps. Identify reacts to the pass trigger and the box; entering the box
 * also fades lighting toward the cave settings over two seconds.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour, ITriggerIdentifier
{

	#region RUNTIME VARIABLES

	/// <summary>
	/// Shared by every segment, so the alternation carries over: three graphic controllers get
	/// outside, inside, outside, and the next segment starts with inside.
	/// </summary>
	static bool graphicsMask = false;
	static bool platformsMask = false;

	IRespawn[] respawnList;

	#endregion

	#region EDITOR VARIABLES

	public Transform endPointRepeat;
	public Transform endPointPass;

	public IdentifyTrigger triggerPass;
	public string thisTutorial;
	public string nextTutorial;

	public GraphicController[] graphicControllers;
	public Platform[] platforms;
	public TrapGraphicController[] traps;

	public bool keepInstancedGraphics = true;
	public bool repeatModule = true;

	public bool customCollider;
	public Vector3 colliderPosition;
	public Vector3 colliderSize;

	#endregion

	#region PRIVATE VARIABLES

	Collider col;

	/// <summary>
	/// prev is set by the previous segment's Identify, and next by this one's.
	/// </summary>
	TutorialController prev;
	TutorialController next;
	/// <summary>
	/// Loaded from Resources by name; a null nextGO marks the last tutorial.
	/// </summary>
	GameObject thisGO;
	GameObject nextGO;

	GraphicsVariation graphic;

	#endregion

	void Awake()
	{
		respawnList = GetComponentsInChildren<IRespawn>();

		// The static dictionary is created on first use. Add throws if this instance ID is already
		// present, and OnDestroy removes the entry.
		if (ModuleController._platformsLists == null)
			ModuleController._platformsLists = new Dictionary<int, Platform[]>();
		ModuleController._platformsLists.Add(gameObject.GetInstanceID(), platforms);

		triggerPass.AddTriggerIdentifier(this);

		GameObject colliderObject = new GameObject(gameObject.name + " Collider");
		colliderObject.layer = Layers.Triggers;

		// The kinematic rigidbody lets the trigger box report trigger events without physics
		// moving it.
		colliderObject.AddComponent<Rigidbody>().isKinematic = true;
		this.col = colliderObject.AddComponent<BoxCollider>();
		this.col.isTrigger = true;
		Vector3 pos;
		Vector3 scale;
		// By default the box spans from the segment origin to endPointRepeat on x. With the origin
		// at x 0 and the end point at x 60, the center is x 30 and the width 60, with 100 in y and
		// z.
		if (!customCollider) {
			// Position
			pos = transform.position;
			pos.x = transform.position.x + (endPointRepeat.position.x - transform.position.x) * 0.5f;
			// Scale
			scale = colliderObject.transform.localScale;
			scale.x = endPointRepeat.position.x - transform.position.x;
			scale.y = 100f;
			scale.z = 100f;
		} else {
			pos = colliderPosition;
			scale = colliderSize;
		}
		colliderObject.transform.position = pos;
		colliderObject.transform.localScale = scale;
		// Assigning parent after setting position and scale keeps these world values.
		colliderObject.transform.parent = transform;

		colliderObject.AddComponent<CurrentModule>();
		IdentifyTrigger t = colliderObject.AddComponent<IdentifyTrigger>();
		// The box reports to this segment as well, and Identify tells it apart from triggerPass.
		t.AddTriggerIdentifier(this);

		// Get prefabs for next modules
		thisGO = Resources.Load<GameObject>(thisTutorial);
		nextGO = Resources.Load<GameObject>(nextTutorial);
	}

	void OnDestroy()
	{
		//Remove From Dictionary
		ModuleController._platformsLists.Remove(gameObject.GetInstanceID());
	}

	public void Init(Vector3 startPoint, GraphicsVariation graphic, GraphicController[] instancedGraphics = null)
	{
		transform.position = startPoint;
		this.graphic = graphic;

		// Children are reset because a pooled segment may carry state from an earlier run.
		foreach (IRespawn res in respawnList)
			res.OnRespawn();


		// Graphics handed over from the previous segment are kept only when keepInstancedGraphics
		// is set. Otherwise they are saved, and this segment's own controllers are themed anew.
		if (!keepInstancedGraphics || instancedGraphics == null) {

			// SAVE instanced graphics (!keepInstancedGraphics case)
			if (instancedGraphics != null)
				for (int i = 0, length = instancedGraphics.Length; i < length; ++i)
					instancedGraphics[i].Save();

			for (int i = 0, length = graphicControllers.Length; i < length; ++i) {
				// Type 0 is the outside background variation.
				graphicControllers[i].Init(graphic.Get(0), graphicsMask ? (int)GraphicController.GraphicLayer.Inside : (int)GraphicController.GraphicLayer.Outside);
				graphicsMask = !graphicsMask;
			}
		
		} else {
			graphicControllers = instancedGraphics;
		}

		// PLATFORMS
		for (int i = 0, length = platforms.Length; i < length; ++i) {
			platforms[i].Init(graphic.Get(0), platformsMask ? (int)Platform.PlatformLayer.Inside : (int)Platform.PlatformLayer.Outside);
			platformsMask = !platformsMask;
		}

		// TRAPS
		for (int i = 0, length = traps.Length; i < length; ++i) {
			// Traps continue the platforms' alternation through platformsMask.
			traps[i].Init(graphic.Get(0), platformsMask ? (int)Platform.PlatformLayer.Inside : (int)Platform.PlatformLayer.Outside);
			platformsMask = !platformsMask;
		}

	}

	/// <summary>
	/// Platforms and traps always return their graphics. Graphic controllers do so only when
	/// keepGraphics is false, so a caller can hand them to another segment.
	/// </summary>
	public void Save(bool keepGraphics = false)
	{
		if (!keepGraphics)
			for (int i = 0, length = graphicControllers.Length; i < length; ++i)
				graphicControllers[i].Save();

		// PLATFORMS
		for (int i = 0, length = platforms.Length; i < length; ++i)
			platforms[i].Save();

		//TRAPS
		for (int i = 0, length = traps.Length; i < length; ++i)
			traps[i].Save();
	}

	#region UTILS

	public void Identify(IdentifyTrigger c, bool enter)
	{
		// Entering the pass trigger advances the tutorial. Entering the box repeats the segment
		// and starts the theme fade.
		if (enter) {
			if (c.Equals(triggerPass)) {
				TutorialDisplayer.NextCombo();
				// With no next prefab the tutorial ends, and any pending next segment is fully
				// recycled.
				if (nextGO == null) {
					LevelGenerator.TutorialEnd(this);
					if (next != null) {
						next.Save(false);
						LevelGenerator.pool.SaveObject(next.gameObject);
					}
			
				} else {
					// A pending next segment is pooled but keeps its graphics, which are handed to
					// the new segment's Init.
					if (next != null) {
						next.Save(true);
						LevelGenerator.pool.SaveObject(next.gameObject);
					}
					GraphicController[] gcForNextTutorial = next != null ? next.graphicControllers : null;
					next = LevelGenerator.pool.GetObject(nextGO).GetComponent<TutorialController>();
					next.Init(endPointPass.position, graphic, gcForNextTutorial);
				}

			} else {
				if (repeatModule) {
					next = LevelGenerator.pool.GetObject(thisGO).GetComponent<TutorialController>();
					next.Init(endPointRepeat.position, graphic);
				}

				// The enum is cast and used as the type for graphic.Get, so it must be one of the
				// six indices.
				StartCoroutine(OnChangeSector((int)Config.BackgroundType.Cave));
			}

			// next.prev lets the next segment recycle this one when the player leaves its box.
			ModuleController.moduleID = gameObject.GetInstanceID();
			if (next != null) {
				ModuleController.nextModuleID = next.gameObject.GetInstanceID();
				next.prev = this;
			}

		} else if (!c.Equals(triggerPass) && prev != null) { // "Leave"
			// Only leaving the box counts, and only when a previous segment exists.
			prev.Save();
			LevelGenerator.pool.SaveObject(prev.gameObject);
		}
	}

	/// <summary>
	/// Fades ambient, fog, camera background and directional lights to the target variation over
	/// two seconds. Start values are captured once, so each step interpolates from them and not
	/// from already changed values.
	/// </summary>
	IEnumerator OnChangeSector(int backgroundType)
	{
		// SOUND
		ThemeSoundsController.ThemeChange(backgroundType);

		//MATERIAL AND OBJECTS CONFIG
		Color skyColor = RenderSettings.ambientSkyColor;
		Color equatorColor = RenderSettings.ambientEquatorColor;
		Color groundColor = RenderSettings.ambientGroundColor;

		float ambientIntensity = RenderSettings.ambientIntensity;

		Color fogColor = RenderSettings.fogColor;
		float fogStartDistance = RenderSettings.fogStartDistance;
		float fogEndDistance = RenderSettings.fogEndDistance;

		Camera cam = Camera.main;
		Color backgroundColor = cam.backgroundColor;

		VariationController.AmbientSettings ambient = graphic.Get(backgroundType).GetAmbientSettings();

		IdentifyDirectionalLight[] lights = FindObjectsOfType<IdentifyDirectionalLight>();
		VariationController.DirectionalLight[] lightsConfig = graphic.Get(backgroundType).GetDirectionalLights();
		// Start states share the index of lights, so j finds both a light and its start state.
		VariationController.DirectionalLight[] currentConfig = new VariationController.DirectionalLight[lights.Length];
		for (int i = 0; i < lights.Length; ++i)
			// Save current lights configuration
			currentConfig[i] = new VariationController.DirectionalLight(lights[i]);

		// INTERPOLATION
		float startTime = Time.time;
		// Steps about 30 times a second, with lerp as elapsed time over 2 (1 second gives 0.5).
		// After the last wait lerp can exceed 1, and the Lerp calls clamp it, so values land on
		// their targets.
		while (Time.time - startTime < 2f) {
			yield return new WaitForSeconds(1f / 30f);
			float lerp = (Time.time - startTime) / 2f;

			RenderSettings.ambientSkyColor = Color.Lerp(skyColor, ambient.skyColor, lerp);
			RenderSettings.ambientEquatorColor = Color.Lerp(equatorColor, ambient.equatorColor, lerp);
			RenderSettings.ambientGroundColor = Color.Lerp(groundColor, ambient.groundColor, lerp);
			RenderSettings.ambientIntensity = Mathf.Lerp(ambientIntensity, ambient.ambientIntensity, lerp);

			RenderSettings.fogColor = Color.Lerp(fogColor, ambient.fogColor, lerp);
			RenderSettings.fogStartDistance = Mathf.Lerp(fogStartDistance, ambient.fogStartDistance, lerp);
			RenderSettings.fogEndDistance = Mathf.Lerp(fogEndDistance, ambient.fogEndDistance, lerp);

			cam.backgroundColor = Color.Lerp(backgroundColor, ambient.backgroundColor, lerp);
			for (int i = 0; i < lightsConfig.Length; ++i) {
				VariationController.DirectionalLight nextConfig = lightsConfig[i];
				for (int j = 0, length = lights.Length; j < length; ++j) {
					// Targets are matched to scene lights by id; lights with no matching entry
					// keep their state.
					if (nextConfig.id == lights[j].id) {
						VariationController.DirectionalLight prevConfig = currentConfig[j];
						Light light = lights[j].DirectionalLight;
						light.transform.rotation = Quaternion.Lerp(Quaternion.Euler(prevConfig.eulerAngles), Quaternion.Euler(nextConfig.eulerAngles), lerp);
						light.color = Color.Lerp(prevConfig.color, nextConfig.color, lerp);
						light.intensity = Mathf.Lerp(prevConfig.intensity, nextConfig.intensity, lerp);
						
						break;
					}
				}
			}

		}

		yield break;
	}

	#endregion

	#region EDITOR BUTTONS

	[EditorButton("Get All")]
	void GetGC()
	{
		// Graphic controllers are gathered including inactive children; platforms and traps only
		// from active ones.
		graphicControllers = GetComponentsInChildren<GraphicController>(true);
		platforms = GetComponentsInChildren<Platform>();
		traps = GetComponentsInChildren<TrapGraphicController>();
	}

	[EditorButton("Generate End Point")]
	void AddEndPoint()
	{
		if (!endPointRepeat) {
			endPointRepeat = new GameObject("End Point Repeat").transform;
			endPointRepeat.parent = transform;
		}

		// Both end points are placed at world position (60, 0, 0).
		endPointRepeat.position = Vector3.right * 60f;

		if (!endPointPass) {
			endPointPass = new GameObject("End Point Pass").transform;
			endPointPass.parent = transform;
		}
	
		endPointPass.position = Vector3.right * 60f;
	}

	[EditorButton("Hide cubes")]
	void HideCubes()
	{
		foreach (Platform platform in platforms) {
			// Hides the "Platform Place Holder" child if present, otherwise the platform's own
			// renderer.
			var platformCube = platform.transform.FindChild ("Platform Place Holder");
			if (platformCube) {
				var render = platformCube.GetComponent<Renderer> ();
				if (render)
					render.enabled = false;
			} else {
				var render = platform.GetComponent<Renderer> ();
				if (render)
					render.enabled = false;
			}
		}

			
		foreach (GraphicController graphic in graphicControllers) {
			Renderer[] renderersInGraphic = graphic.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderersInGraphic)
				r.enabled = false;
		}

		KillOnTouch[] kots = GetComponentsInChildren<KillOnTouch>();
		foreach (KillOnTouch kot in kots) {
			Renderer[] rends = kot.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in rends)
				r.enabled = false;
		}
	}

	[EditorButton("Show cubes")]
	void ShowCubes()
	{
		// Re-enables the same renderers HideCubes disables.
		foreach (Platform platform in platforms) {
			var platformCube = platform.transform.FindChild ("Platform Place Holder");
			if (platformCube) {
				var render = platformCube.GetComponent<Renderer> ();
				if (render)
					render.enabled = true;
			} else {
				var render = platform.GetComponent<Renderer> ();
				if (render)
					render.enabled = true;
			}
		}

		foreach (GraphicController graphic in graphicControllers) {
			Renderer[] renderersInGraphic = graphic.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderersInGraphic)
				r.enabled = true;
		}

		KillOnTouch[] kots = GetComponentsInChildren<KillOnTouch>();
		foreach (KillOnTouch kot in kots) {
			Renderer[] rends = kot.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in rends)
				r.enabled = true;
		}
	}

	#endregion

}
