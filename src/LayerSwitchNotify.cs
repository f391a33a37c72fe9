/*
 * Moves a set of objects, and optionally the cached player model, onto the layer named by
 * nextLayer when a notification ends, either at once or after delay. Awake records each object's
 * starting layer so that OnRespawn can put them back when respawnable is set.
 */
using UnityEngine;

public class LayerSwitchNotify : MonoBehaviour, IRespawn, INotify
{
    public string nextLayer;
    public GameObject[] objects;
    public bool playerModel;
    public float delay;
    public bool respawnable;


    private int layer;
    private int[] initLayers;
    private GameObject model;

    void Awake()
    {
        layer = LayerMask.NameToLayer(nextLayer);
        // The extra slot holds the player model's layer when playerModel is set. OnRespawn reads
        // it at index objects.Length.
        initLayers = new int[objects.Length + (playerModel ? 1 : 0)];

        for (int i = 0; i < objects.Length; i++)
        {
            initLayers[i] = objects[i].layer;
        }

        if (playerModel)
        {
            model = ModelSelectorSystem.GetCachedTransform(LookTransform.LookTarget.Model).gameObject;
            initLayers[(initLayers.Length - 1)] = model.layer;
        }

        Respawn.AddToRespawnList(this);
    }

    void SetLayer()
    {
        foreach (GameObject o in objects)
            o.layer = layer;

        if (playerModel)
            model.layer = layer;
    }

    #region INotify implementation

    public void OnEnd()
    {
        // A delay shorter than the current frame's deltaTime switches immediately. For example,
        // delay 0.01 with deltaTime 0.016 takes this branch.
        if (delay < Time.deltaTime)
        {
            SetLayer();
        }
        else
        {
            Invoke("SetLayer", delay);
        }
    }

    public void OnStart()
    {
    }

    public void OnReturn()
    {
    }

    public void OnCancel()
    {
    }

	public void OnExit()
	{
	}

    #endregion

    #region IRespawn implementation

    public void OnRespawn()
    {
        if (respawnable)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                objects[i].layer = initLayers[i];
            }

            if (playerModel)
            {
                model.layer = initLayers[objects.Length];
            }
        }
    }

    #endregion
}
