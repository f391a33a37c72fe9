/*
 * Tags a camera with an id and caches its Camera component on first access.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class IdentifyCamera : IdentifyDynamicObject
{

	#region PRIVATE VARIABLES

	[SerializeField]
	private Camera camera;

	#endregion

	public Camera Camera
	{
		get
		{
			if (camera == null)
				camera = GetComponent<Camera>();
			return camera;
		}
	}
}
