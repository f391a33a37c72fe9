/*
 * Drives one level module: a pooled piece that lays out its graphics, platforms and traps along a
 * stretch ending at endPoint. Awake registers the module's platforms under its instance ID and
 * builds a trigger box over the module, carrying a CurrentModule component that holds a reference
 * back to the module. Init positions and dresses the module from a graphics variation. OnEnter
 * asks SectorController for the next module, links it back to this one, and saves the module two
 * steps behind to the pool. The static IDs and platform dictionary let other code read the
 * platforms of the current and next module.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModuleController : MonoBehaviour {

	public static int nextModuleID = 0;
    public static int moduleID = 0;
	/// <summary>
	/// Builds a new list on every read, joining the platforms of the current module and the one
	/// after it. An ID with no entry adds nothing, so the list can be empty.
	/// </summary>
	public static List<Platform> platformsList 
	{
		get { 
            List<Platform> _platformsList = new List<Platform>();

			Platform[] _platforms;
			if (_platformsLists.TryGetValue(ModuleController.moduleID, out _platforms))
				_platformsList.AddRange(_platforms); 

			if (_platformsLists.TryGetValue(ModuleController.nextModuleID, out _platforms))
				_platformsList.AddRange(_platforms); 

			return _platformsList;
		}
	}

	public static Dictionary<int, Platform[]> _platformsLists;

    /// <summary>
    /// Static, so the inside/outside alternation carries on from one module to the next instead of
    /// restarting.
    /// </summary>
    static bool graphicsMask;
    static bool platformsMask;

    IRespawn[] respawnList;

	public Transform endPoint;
    public GraphicController[] graphicControllers;
    public  Platform[] platforms;
    public  TrapGraphicController[] traps;

    int backgroundType;
    CurrentModule currentModule;
    ModuleController prevModule;
    ModuleController nextModule;
    CheckPoint checkPoint;

    void Awake()
	{
        respawnList = GetComponentsInChildren<IRespawn>();

		if (_platformsLists == null)
			_platformsLists = new Dictionary<int, Platform[]>();

		// Dictionary.Add throws on a duplicate key. Pooled objects keep their instance ID, and
		// Awake runs once per GameObject.
		_platformsLists.Add(gameObject.GetInstanceID(), platforms);

        // The trigger spans the module along x. With the module at x = 0 and endPoint at x = 40,
        // it is centred at 20 with a width of 40, and it is 100 tall and 100 deep.
        GameObject tempColliderGO = new GameObject (gameObject.name +" Collider");
		tempColliderGO.layer = Layers.Triggers;
		// A kinematic Rigidbody lets the trigger report contacts without being moved by physics.
		tempColliderGO.AddComponent<Rigidbody> ().isKinematic = true;
		BoxCollider tempCollider = tempColliderGO.AddComponent<BoxCollider> ();
		tempCollider.isTrigger = true;

		Vector3 tempPosition = transform.position;
		tempPosition.x = transform.position.x + (endPoint.position.x - transform.position.x) * 0.5f;
		tempColliderGO.transform.position = tempPosition;

		Vector3 tempScale = tempColliderGO.transform.localScale;
		tempScale.x = endPoint.position.x - transform.position.x;
		tempScale.y = 100;
		tempScale.z = 100;
		tempColliderGO.transform.localScale = tempScale;

		tempColliderGO.transform.parent = transform;

		currentModule = tempColliderGO.AddComponent<CurrentModule> ();
		currentModule.module = this;

        checkPoint = GetComponentInChildren<CheckPoint>();
	}

    void OnDestroy()
    {
        _platformsLists.Remove(gameObject.GetInstanceID ());
    }

    public void Init(Vector3 startPosition, GraphicsVariation graphic, int backgroundType)
    {
        transform.position = startPosition;
        foreach (IRespawn r in respawnList)
            r.OnRespawn();
        this.backgroundType = backgroundType;
        VariationController variation = graphic.Get(backgroundType);
        for (int i = 0, l = graphicControllers.Length; i < l; i++)
        {
            // With graphicsMask false and three controllers, the layers go Outside, Inside,
            // Outside, and the next module begins with Inside.
            graphicControllers[i].Init(variation, graphicsMask ? (int)GraphicController.GraphicLayer.Inside : (int)GraphicController.GraphicLayer.Outside);
            graphicsMask = !graphicsMask;
        }

        for (int i = 0, l = platforms.Length; i < l; i++)
        {
            platforms[i].Init(variation, platformsMask ? (int)Platform.PlatformLayer.Inside : (int)Platform.PlatformLayer.Outside);
            platformsMask = !platformsMask;
        }

        for (int i = 0, l = traps.Length; i < l; i++)
        {
            // Traps continue the platforms' alternation rather than keeping one of their own.
            traps[i].Init(variation, platformsMask ? (int)Platform.PlatformLayer.Inside : (int)Platform.PlatformLayer.Outside);
            platformsMask = !platformsMask;
        }

        // Set to true on each Init and back to false in OnEnter.
        currentModule.triggerEnter = true;
    }

    public void Save()
    {
        for(int i=0, l=graphicControllers.Length; i<l; i++)
            graphicControllers[i].Save();
        for (int i = 0, l = platforms.Length; i < l; i++)
            platforms[i].Save();
        for (int i = 0, l = traps.Length; i < l; i++)
            traps[i].Save();
        LevelGenerator.pool.SaveObject(gameObject);
    }

    public void OnEnter()
    {
        // Only the module two steps back is saved, so the current and previous modules stay in the
        // scene.
        if (prevModule && prevModule.prevModule)
            prevModule.prevModule.Save();

        // The next module starts at this module's end and is given this module's background type,
        // which SectorController blends the scene lighting toward.
        nextModule = SectorController.GenerateNextModule(endPoint.position, this.backgroundType);
        nextModule.prevModule = this;

		moduleID = gameObject.GetInstanceID ();
		nextModuleID = nextModule.gameObject.GetInstanceID();

        // Modules without a CheckPoint leave the previous respawn position in place.
        if (checkPoint != null)
		    Respawn.initialPosition = checkPoint.transform.position;

        currentModule.triggerEnter = false;
	}

    #region Editor
    [EditorButton("Get All")]
    void GetGC()
    {
        // Only the graphic controllers also search inactive children.
        graphicControllers = GetComponentsInChildren<GraphicController>(true);
        platforms = GetComponentsInChildren<Platform>();
        traps = GetComponentsInChildren<TrapGraphicController>();
    }

    [EditorButton("Generate End Point")]
    void AddEndPoint()
    {
        if (endPoint) return;
        endPoint = new GameObject("End Point").transform;
        endPoint.parent = transform;
        // The new point starts at the world origin, not at the module.
        endPoint.position = Vector3.zero;
    }

    [EditorButton("Hide cubes")]
    void HideCubes()
    {
        foreach (Platform p in platforms)
        {
            // When a child named Platform Place Holder exists it carries the renderer; otherwise
            // the platform's own renderer is used.
            var thisTransform = p.transform.FindChild("Platform Place Holder");
            if (thisTransform)
            {
                Renderer r = thisTransform.GetComponent<Renderer>();
                if (r)
                    r.enabled = false;
            }
            else
            {
                Renderer r = p.GetComponent<Renderer>();
                if (r)
                    r.enabled = false;
            }
        }
        foreach (GraphicController g in graphicControllers)
        {
            Renderer[] r = g.GetComponentsInChildren<Renderer>();
            foreach (Renderer rO in r)
                rO.enabled = false;
        }
        KillOnTouch[] kots = GetComponentsInChildren<KillOnTouch>();
        foreach (KillOnTouch k in kots)
        {
            Renderer[] r = k.GetComponentsInChildren<Renderer>();
            foreach (Renderer rO in r)
                rO.enabled = false;
        }
    }

    [EditorButton("Show cubes")]
    void ShowCubes()
    {
        foreach (Platform p in platforms)
        {
            var thisTransform = p.transform.FindChild("Platform Place Holder");
            if (thisTransform)
            {
                Renderer r = thisTransform.GetComponent<Renderer>();
                if (r)
                    r.enabled = true;
            }
            else
            {
                Renderer r = p.GetComponent<Renderer>();
                if (r)
                    r.enabled = true;
            }
        }
        foreach (GraphicController g in graphicControllers)
        {
            Renderer[] r = g.GetComponentsInChildren<Renderer>();
            foreach (Renderer rO in r)
                rO.enabled = true;
        }
        KillOnTouch[] kots = GetComponentsInChildren<KillOnTouch>();
        foreach (KillOnTouch k in kots)
        {
            Renderer[] r = k.GetComponentsInChildren<Renderer>();
            foreach (Renderer rO in r)
                rO.enabled = true;
        }
    }
    #endregion
}
