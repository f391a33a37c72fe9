using System;
using UnityEngine;

public static class Utiles
{
	/// <summary>
	/// Seed of the level being played; every player of a race uses the same one.
	/// </summary>
	public static int seed;

	/// <summary>
	/// Unix time in seconds.
	/// </summary>
	public static long GetSystemTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public static string ParseTime(long seconds)
	{
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	public static Color MoveColorTowards(Color from, Color to, float time)
	{
		return MoveColorTowards(from, to, time, Time.deltaTime);
	}

	/// <summary>
	/// Each channel moves at most delta/time, so a full 0-to-1 change takes time seconds.
	/// </summary>
	public static Color MoveColorTowards(Color from, Color to, float time, float delta)
	{
		float step = delta / time;
		from.r = Mathf.MoveTowards(from.r, to.r, step);
		from.g = Mathf.MoveTowards(from.g, to.g, step);
		from.b = Mathf.MoveTowards(from.b, to.b, step);
		from.a = Mathf.MoveTowards(from.a, to.a, step);
		return from;
	}

	public static void SetColor(Material material, Color color)
	{
		material.color = color;
	}

	/// <summary>
	/// Maps each Euler angle into -180..180, e.g. 350 becomes -10.
	/// </summary>
	public static Vector3 Angle180(Vector3 angles)
	{
		return new Vector3(Mathf.DeltaAngle(0, angles.x), Mathf.DeltaAngle(0, angles.y), Mathf.DeltaAngle(0, angles.z));
	}
}
