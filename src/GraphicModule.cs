/*
 * Recolors and relayers a graphic prefab for one theme variation. Init replaces each template
 * material listed in renderersByMaterial with the variation's material at the same index in its
 * shared-material list, and does this only on the first call. When given a layer, it then moves
 * every LightController's lights and objects onto that base layer plus the controller's offset.
 */
using System.Collections.Generic;
using UnityEngine;


public class GraphicModule : MonoBehaviour
{

	#region EDITOR VARIABLES
	/// <summary>
	/// Groups lights and objects that share one layer offset. The offset is added to the base layer
	/// passed to Init.
	/// </summary>
	[System.Serializable]
	public class LightController
	{
		[SerializeField]
		[Range(0, 4)]
		int layer;
		public Light[] lights;
		public GameObject[] objects;
		[HideInInspector]
		public string name = "Layer ";

		public int Layer
		{
			get
			{
				return layer;
			}
			set
			{
				// Clamps to the 0–4 offset range and refreshes the inspector label, so setting 7
				// stores 4 and names it "Layer 4".
				layer = Mathf.Clamp(value, 0, 4);
				name = "Layer " + layer;
			}
		}
	}

	/// <summary>
	/// A template material to look for and the renderers whose slots hold it. After Init, mat
	/// points at the replacement material.
	/// </summary>
	[System.Serializable]
	public class MaterialRenderers {
		public Material mat;
		public Renderer[] rends;
	}

	public Material[] materials;
	public LightController[] lightsMask;
	public MaterialRenderers[] renderersByMaterial;

	#endregion

	#region RUNTIME VARIABLES

	bool materialsSetted = false;

	#endregion




	void Awake()
	{

	}


	#region UTILS

	public void Init(VariationController variationController, int layer = -1)
	{
		if (!materialsSetted) {
			// swap the shared materials for the variation's materials
			foreach (MaterialRenderers mr in renderersByMaterial) {
				List<Material> sharedMaterials = variationController.GetSharedMaterials();
				int count = sharedMaterials.Count;
				for (int i = 0; i < count; ++i) {

					// Materials are matched by instance ID, and index i in the shared list pairs
					// with variationController.materials[i], so both lists must share one order.
					if (sharedMaterials[i].GetInstanceID().Equals(mr.mat.GetInstanceID())) {
						mr.mat = variationController.materials[i];
						foreach (Renderer rend in mr.rends) {
							Material[] materials = rend.sharedMaterials;
							for (int j = 0, length = materials.Length; j < length; ++j) {
								if (materials[j].GetInstanceID().Equals(sharedMaterials[i].GetInstanceID())) {
									// Change!
									materials[j] = mr.mat;
									rend.materials = materials;
									// Only the first slot holding the template is replaced on each
									// renderer.
									break;
								}
							}
						}
						break;
					}
				}
			}
		}

		materialsSetted = true;

		// -1 means no layer: the material swap still runs, but lights and objects keep their
		// layers.
		if (layer != -1) {
			for (int i = 0, c = lightsMask.Length; i < c; ++i)
				SetupLight(layer, lightsMask[i]);
		}
	}

	void SetupLight(int baseLayer, LightController l)
	{
		// For example, base layer 8 plus Layer 2 gives layer 10.
		int selectedLayer = baseLayer + l.Layer;
		for (int i = 0, length = l.lights.Length; i < length; ++i)
			l.lights[i].cullingMask = LayerMask.GetMask(LayerMask.LayerToName(selectedLayer));
		for (int i = 0, length = l.objects.Length; i < length; ++i)
			l.objects[i].layer = selectedLayer;
	}



	#endregion

}
