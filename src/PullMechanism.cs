/*
 * Moves another mechanism along its start-to-end vector by the share of travel this one has
 * covered: total 4 and covered 1 put it a quarter of the way along. It turns off when its own
 * mechanism is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(Mechanism))]
public class PullMechanism : MechanismBase {
	public Mechanism otherMechanism;

	private float totalDist;
	private Mechanism myMechanism;
	private Vector3 dir;

	private void Awake()
	{
		myMechanism = GetComponent<Mechanism>();
		totalDist = (myMechanism.endPosition - myMechanism.startPosition).magnitude;
		dir = otherMechanism.endPosition - otherMechanism.startPosition;
	}

	private void FixedUpdate()
	{
		if (otherMechanism)
		{
			float dist = (myMechanism.startPosition - transform.position).magnitude;
			otherMechanism.transform.position = otherMechanism.startPosition + dir * (dist / totalDist);
			this.enabled = myMechanism.enabled;
		}
	}
}
