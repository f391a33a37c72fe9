/*
 * Components told when an activator is entered or restarted.
 */
using UnityEngine;

public interface IActivable
{
	void OnActivatorEnter();

	void OnActivatorRestart();
}
