/*
 * Holds an integer id set in the inspector for other components to read.
 */
using UnityEngine;

public class IdentifyObject : MonoBehaviour
{
	public int id;
}
