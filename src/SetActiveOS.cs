/*
 * When the android flag is set, Awake sets this object's active state to setActive.
 */
using UnityEngine;

public class SetActiveOS : MonoBehaviour
{
	public bool ios;
	public bool android;

	public bool setActive;

	void Awake ()
	{
		if (android)
			gameObject.SetActive(setActive);
	}
}
