using UnityEngine;

/// <summary>
/// Five event callbacks: start, end, return, cancel and exit.
/// </summary>
public interface INotify
{
	void OnStart();

	void OnEnd();

	void OnReturn();

	void OnCancel();

	void OnExit();
}
