/*
 * Moves this object through a chain of stops once every listed mechanism sits at its limit. While
 * it moves, the mechanisms are disabled. On reaching a stop they are reset against the new place
 * and re-enabled, and a one-second wait runs before the next check. After the last stop the
 * component disables itself until respawn.
 */
using UnityEngine;

public class CombinedMechanism : MechanismBase, IRespawn {
	public Mechanism[] mechanisms;
	public Transform[] moveTransforms;
	public float moveSpeed;
	public CombinedMechanismSound soundController;

	private bool move = false;

	private Vector3[] positions;
	private int currentPosition = 1;
	private float delay = -1;

	private void Awake()
	{
		// Index 0 is the start, so two move transforms give three stops and currentPosition starts
		// at 1.
		positions = new Vector3[moveTransforms.Length + 1];
		// Stops are kept in the parent's space, so they move with the module.
		positions[0] = transform.localPosition;

		for (int i = 0; i < moveTransforms.Length; i++)
		{
			positions[i + 1] = transform.parent.InverseTransformPoint(moveTransforms[i].position);
		}

		Respawn.AddToRespawnList(this);
	}

	private void FixedUpdate()
	{
		if (!move) return;

		transform.localPosition = Vector3.MoveTowards(transform.localPosition, positions[currentPosition], moveSpeed * Time.deltaTime);

		if ((transform.localPosition - positions[currentPosition]).sqrMagnitude <= 0)
		{
			delay = 1;
			transform.localPosition = positions[currentPosition];

			foreach (Mechanism m in mechanisms)
			{
				m.SetInitialPositions();
				m.enabled = true;
			}
				
			move = false;
			if(soundController)
				soundController.StopMechanismSound();
			currentPosition++;

			// With three stops, arriving at index 2 makes currentPosition 3 and ends the sequence.
			if (currentPosition >= positions.Length)
			{
				enabled = false;
			}
		}
	}

	private void Update()
	{
		if (move) return;

		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			return;
		}
		
		bool atLimit = true;

		foreach (Mechanism m in mechanisms)
		{
			// An empty mechanisms array leaves atLimit true, so the move starts at once.
			atLimit = atLimit && m.isAtLimit;
		}

		if (atLimit)
		{
			move = true;
			if (soundController)
				soundController.PlayMechanismSound();
			foreach(Mechanism m in mechanisms)
			{
				m.MuteTimerSound();
				m.enabled = false;
			}
		}
	}



	public void OnRespawn()
	{
		currentPosition = 1;
		transform.localPosition = positions[0];
		move = false;
		
		if (soundController)
			soundController.StopMechanismSound();
		
		delay = -1;
		
		foreach (Mechanism m in mechanisms)
		{
			m.SetInitialPositions();
			m.enabled = true;
		}
		enabled = true;
	}
}
