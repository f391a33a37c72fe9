/*
 * Places one pooled graphic piece at this object's position, picked at random from the given
 * variation, and hands it back to the shared pool when the owning module is saved.
 */
using UnityEngine;

public class GraphicController : MonoBehaviour {

    public GraphicType graphicType;
    GameObject instancedGraphic;

    public enum GraphicType
    {
        BackgroundOutside,
        ForegroundOutside,
        BackgroundInside,
        ForegroundInside,
        BackgroundTransitionOutside,
        BackgroundTransitionInside,
    }

    public enum GraphicLayer
    {
        Inside = 22, Outside = 27
    }

    public void Init(VariationController variation, int baseLayer)
    {
        // The flag passed to GetRandomGraphicModule is true only for BackgroundInside. The chosen
        // prefab is the key used to take an instance from LevelGenerator.pool.
        instancedGraphic = LevelGenerator.pool.GetObject(variation.GetRandomGraphicModule(graphicType == GraphicType.BackgroundInside).gameObject);
        instancedGraphic.transform.position = transform.position;

        GraphicModule graphicModule = instancedGraphic.GetComponent<GraphicModule>();
        graphicModule.Init(variation, baseLayer);
    }

    public void Save()
    {
        LevelGenerator.pool.SaveObject(instancedGraphic);
    }
}
