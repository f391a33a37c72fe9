/*
 * Reports whether work has finished and can be told to finish.
 */
using UnityEngine;

public interface IReady
{
	bool HasFinished();

	void OnFinish();
}
