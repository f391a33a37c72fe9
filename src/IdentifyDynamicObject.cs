/*
 * Base component giving scene markers an integer id for lookup.
 */
using UnityEngine;

public abstract class IdentifyDynamicObject : MonoBehaviour
{

	public int id;

}
