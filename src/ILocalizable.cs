/*
 * Components that get one call to apply localization.
 */
using UnityEngine;

public interface ILocalizable
{
	void OnUnityLocalize();
}
