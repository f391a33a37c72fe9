/*
 * Component that only stores one Transform reference, reparentable.
 */
using UnityEngine;

public class MovibleModulePart : MonoBehaviour {

	public Transform reparentable;

	
	
}
