/*
 * Receives an updated frames-per-second count as an integer.
 */
using UnityEngine;

public interface IFPSListener
{
	void OnFPSUpdate(int fps);
}
