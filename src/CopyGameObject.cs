/*
 * Each LateUpdate, keeps copyTo active exactly when any copyFrom object is itself active; an empty
 * array turns it off.
 */
using UnityEngine;

public class CopyGameObject : MonoBehaviour
{
	public GameObject[] copyFrom;
	public GameObject copyTo;

	bool active
	{
		get{
			bool value = false;
			foreach(GameObject g in copyFrom)
				value |= g.activeSelf;
			return value;
		}
	}

	void LateUpdate ()
	{
		copyTo.SetActive(active);
	}
} // class
