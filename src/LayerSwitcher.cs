/*
 * Puts the listed objects on overlayLayer while a player-layer collider is inside this trigger.
 * They go back to defaultLayer when it leaves or when this component is disabled, and destroyed
 * entries are skipped.
 */
using UnityEngine;

public class LayerSwitcher : MonoBehaviour
{
    public int overlayLayer;
    public int defaultLayer;
    public GameObject[] objects;

    void SetLayer(int l)
    {
        foreach(GameObject g in objects)
        {
            if(g)
                g.layer = l;
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.layer == Layers.Player)
        {
            SetLayer(overlayLayer);
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.layer == Layers.Player)
        {
            SetLayer(defaultLayer);
        }
    }

    void OnDisable()
    {
        SetLayer(defaultLayer);
    }
}
