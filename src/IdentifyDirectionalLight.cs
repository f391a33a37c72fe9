/*
 * Tags a light with an id so theme fades can match it to a configuration, and caches its Light on
 * first access.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class IdentifyDirectionalLight : IdentifyDynamicObject
{

	#region PRIVATE VARIABLES

	[SerializeField]
	private Light directionalLight;

	#endregion

	public Light DirectionalLight
	{
		get
		{
			if (directionalLight == null)
				directionalLight = GetComponent<Light>();
			return directionalLight;
		}
	}
}
