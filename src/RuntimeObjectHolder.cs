using UnityEngine;

/// <summary>
/// Parent of the objects made at run time; made on first use in each scene.
/// </summary>
public static class RuntimeObjectHolder
{
	private static Transform _instance;

	public static Transform instance
	{
		get
		{
			if (!_instance)
				_instance = new GameObject("RuntimeObjectHolder").transform;
			return _instance;
		}
	}
}
