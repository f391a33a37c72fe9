using UnityEngine;

/// <summary>
/// Waits its seconds in unscaled time, so it also ends while the game is paused with timeScale 0.
/// </summary>
public class WaitForFixedSeconds : CustomYieldInstruction
{
	private float endTime;

	public WaitForFixedSeconds(float seconds)
	{
		endTime = Time.unscaledTime + seconds;
	}

	public override bool keepWaiting
	{
		get { return Time.unscaledTime < endTime; }
	}
}
