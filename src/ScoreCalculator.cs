/*
 * Turns level results into points: 10 per second under par (0 if over), 1000 for no deaths, 500
 * for up to ten, 250 for more, 500 per prize, and 6000, 3000 or 1000 for a bonus rank of 3, 2 or
 * 1.
 */
using UnityEngine;

public class ScoreCalculator {

	const int timeValue = 10;
	const int prizeValue = 500;
	const int deathValue = 1000;

	/// <summary>
	/// For example, par 60 and 45.5 seconds elapsed gives 14.5 × 10 = 145.
	/// </summary>
	public static int Time (float parTime, float elapsedTime) {
		return (int)(Mathf.Clamp(parTime - elapsedTime, 0, float.MaxValue) * timeValue);
	}

	public static int Deaths (int deaths) {
		return deaths == 0 ? deathValue : deaths > 10 ? 250 : 500;
	}

	public static int Prizes (int prizeCount) {
		return Mathf.Max(0, prizeCount) * prizeValue;
	}

	public static int Bonus (int bonus) {
		return bonus == 3 ? 6000 : bonus == 2 ? 3000 : bonus == 1 ? 1000 : 0;
	}
}
