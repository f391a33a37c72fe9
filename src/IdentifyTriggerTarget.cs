/*
 * Reacts to any collider on a chosen layer instead of the player layer, and records that
 * collider's transform as Target on both entry and exit before notifying the identifier.
 */
using UnityEngine;

public class IdentifyTriggerTarget : IdentifyTrigger
{
	[SerializeField]
	[Range(0, 31)]
	int layer;

	public string layerName;

	public int Layer
	{
		get{ return layer; }
		set
		{
			// Values outside 0-31 are clamped, so 40 becomes 31; layerName is refreshed only
			// through this setter.
			layer = Mathf.Clamp(value, 0, 31);
			layerName = LayerMask.LayerToName(layer);
		}
	}
	
	Transform target;
	public Transform Target
	{
		get { return target; }
	}
	
	private void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.layer == Layer)
		{
			target = c.transform;
			identifier.Identify(this, true);
		}
	}
	
	private void OnTriggerExit(Collider c)
	{
		if(c.gameObject.layer == Layer)
		{
			target = c.transform;
			identifier.Identify(this, false);
		}
	}
} // class
