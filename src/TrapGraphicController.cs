/*
 * Places a pooled, theme-specific graphic on a trap and returns it to the pool. Init takes a
 * random prefab for the trap's type, builds it under a reusable holder facing along the main
 * camera's parent, mirrors it when the trap is turned past 180 degrees, and attaches the holder to
 * the trap. Save returns the graphic made by the last Init.
 */
using UnityEngine;

public class TrapGraphicController : MonoBehaviour
{
	public enum TrapGraphicType
	{
		Outside = 0,
		Inside = 2
	}

	/// <summary>
	/// Cast to int to index the variation's trap lists, so this order must match the seed's trap
	/// list.
	/// </summary>
	public enum TrapType
	{
		Wall = 0,
		Roll = 1,
		Bullet = 2,
		Boulder = 3,
		Ground = 4,
		Fall = 5
	}

	public TrapGraphicType graphicType;
	public TrapType trapType;
	private GameObject instancedGraphics;

	Transform holder;

	public void Init(VariationController variation, int layer)
	{
		GameObject newTrapGraphic = instancedGraphics = LevelGenerator.pool.GetObject(variation.GetRandomTrap((int)trapType).gameObject);
		holder = holder ?? new GameObject("Graphic Holer").transform;
		// The holder is detached and reset first, so the graphic is assembled in neutral space
		// before the holder is turned.
		holder.SetParent(null);
		holder.localScale = Vector3.one;
		holder.rotation = Quaternion.identity;
		newTrapGraphic.GetComponent<GraphicModule>().Init(variation, layer);
		newTrapGraphic.transform.SetParent(holder);
		newTrapGraphic.transform.localPosition = Vector3.zero;
		Vector3 scale = newTrapGraphic.transform.localScale;
		if (transform.localEulerAngles.y > 180f)
			scale.x = -scale.x;
		newTrapGraphic.transform.localScale = scale;
		holder.rotation = Quaternion.LookRotation(Camera.main.transform.parent.forward, transform.up);
		holder.SetParent(transform);
		holder.localPosition = Vector3.zero;
	}

	public void Save()
	{
		instancedGraphics.transform.parent = RuntimeObjectHolder.instance;
		instancedGraphics.transform.localScale = Vector3.one;
		instancedGraphics.transform.localRotation = Quaternion.identity;
		LevelGenerator.pool.SaveObject(instancedGraphics);
	}

}
