/*
 * A lazily created singleton holding per-level data. The first access instantiates the
 * "LevelConfigs" Resources prefab under the runtime object holder. OnDestroy clears it, so the
 * next access loads a fresh copy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;

public class LevelConfigs : MonoBehaviour 
{
	static LevelConfigs _instance;
	public static LevelConfigs instance
	{
		get
		{
			if(!_instance)
			{
				Object l = Resources.Load("LevelConfigs");
				GameObject g = Instantiate(l) as GameObject;
				g.transform.parent = RuntimeObjectHolder.instance;
				_instance = g.GetComponent<LevelConfigs>();
			}
			return _instance;
		}
		private set{}
	}

	public float[] levelsTime;
	public int[] levelsDeaths;
	public int[] levelsItems;

	/// <summary>
	/// Lista de snapshots de audio, para hacer fades
	/// </summary>
	public List<AudioMixerSnapshot> defaultSnapshots;

	void OnDestroy()
	{
		_instance = null;
	}
} // class
