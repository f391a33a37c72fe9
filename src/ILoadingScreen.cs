/*
 * Told when a load starts and when it ends.
 */
using UnityEngine;

public interface ILoadingScreen
{
	void OnLoadStart();

	void OnLoadEnd();
}
