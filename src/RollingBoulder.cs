/*
 * Accelerates the boulder's rigidbody by speed each second while enabled; activation enables it
 * and restart stops the push.
 */
using UnityEngine;

public class RollingBoulder : MonoBehaviour, IActivable {
	public Vector3 speed;
	private Rigidbody rig;

	void Awake()
	{
		rig = GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		rig.velocity += speed * Time.deltaTime;
	}

	public void OnActivatorEnter()
	{
		enabled = true;
	}

	public void OnActivatorRestart()
	{
		enabled = false;
	}
}
