/*
 * A per-scene loading curtain. LoadLevel spawns the "Inter Scene Loader" prefab with the target,
 * activates the closing panel and notifies listeners. OnHide, called once the curtain is closed,
 * loads the target directly if it is already the active scene, or else loads "InterScene", where
 * the spawned loader continues to the target. OnStop hides the opening panel and notifies
 * listeners that loading ended.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour 
{
	public static LoadingScreen instance;
	public GameObject openPanel;
	public GameObject closePanel;

	private AsyncOperation async;

	private bool nextFrame;

	private bool showingAds;

	private List<ILoadingScreen> listeners = new List<ILoadingScreen>();

	private bool loading;

	private string levelName = string.Empty;
	/// <summary>
	/// -100 marks that no build index was requested, so OnHide uses levelName instead.
	/// </summary>
	private int levelNumber = -100;

	void Awake()
	{
		if (instance != null) 
		{
			// This removes only the older component, not its GameObject, before the new one
			// becomes the static instance.
			Destroy (instance);
		}
		instance = this;
	}

	public void LoadLevel(string level)
	{
		// After the first request, the loading flag blocks every later one on this instance.
		if (loading)
			return;
		InterScene scene = Object.Instantiate (Resources.Load<GameObject> ("Inter Scene Loader")).GetComponent<InterScene>();
		scene.levelName = level;
		scene.useName = true;
		levelName = level;
		LoadLevel();
	}
	public void LoadLevel(int levelIndex)
	{
		if (loading)
			return;
		InterScene scene = Object.Instantiate (Resources.Load<GameObject> ("Inter Scene Loader")).GetComponent<InterScene>();
		scene.index = levelIndex;
		levelNumber = levelIndex;
		LoadLevel();
	}
	private void LoadLevel()
	{
		closePanel.SetActive (true);
		loading = true;
		foreach(ILoadingScreen l in listeners)
		{
			l.OnLoadStart();
		}
	}
	public void OnStop()
	{
		openPanel.SetActive(false);
		foreach(ILoadingScreen l in listeners)
		{
			l.OnLoadEnd();
		}
	}
	public void OnHide()
	{
		if(levelNumber == -100)
		{
			// Reloading the active scene goes straight to it, because the loader waits for
			// "InterScene" to become active.
			if (SceneManager.GetActiveScene().name.Equals(levelName))
			{
				SceneManager.LoadSceneAsync (levelName);
			} else {
				SceneManager.LoadSceneAsync ("InterScene");
			}
		} else if(SceneManager.GetActiveScene().buildIndex == levelNumber)
		{
			SceneManager.LoadSceneAsync (levelNumber);
		} else {
			
			SceneManager.LoadSceneAsync ("InterScene");
		}
	}

	public static void AddLoadingScreenListener(ILoadingScreen listener)
	{
		// Listeners are dropped when no instance exists yet.
		if(instance)if(instance.listeners != null)
		instance.listeners.Add(listener);
	}
}
