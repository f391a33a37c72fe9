/*
 * Moves the respawn point when the player, or one chosen collider, enters this trigger, and draws
 * the trigger box in the editor.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour {

	public bool justOnce = false;
	public bool byPlayer = true;
	public bool atPlayerPosition = false;
	public Collider activator;

	void Start () {
	}

	void OnTriggerEnter(Collider c)
	{
		if (!enabled) return;
		// With byPlayer false, only the exact activator collider counts.
		if ((byPlayer && c.gameObject.layer == Layers.Player) || (!byPlayer && c.Equals(activator)))
		{
			Respawn.initialPosition = atPlayerPosition ? PlayerDot.instance.transform.position : transform.position;
			// justOnce disables the component, and the enabled check above then ignores later
			// entries.
			if (justOnce)
				enabled = false;
		}
	}

	void OnDrawGizmos()
	{
		Color c = Color.blue;
		c.a = 0.5f;
		Gizmos.color = c;
		BoxCollider coll = GetComponent<BoxCollider>();
		Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);

		if (coll)
		{
			Gizmos.DrawCube(Vector3.zero + coll.center, coll.size);
		}
		else
		{
			Gizmos.DrawCube(Vector3.zero, Vector3.one);
		}
	}
}
