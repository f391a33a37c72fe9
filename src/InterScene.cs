/*
 * A loader object that survives scene loads. When the "InterScene" scene becomes active, it waits
 * two end-of-frames and then loads the target scene asynchronously, by name or by build index.
 * Loading any other scene destroys it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class InterScene : MonoBehaviour 
{
	public int index;
	public string levelName = null;

	public bool useName = false;

	void Start()
	{
		DontDestroyOnLoad (gameObject);
	}
	void OnLevelWasLoaded(int level)
	{
		if (SceneManager.GetActiveScene ().name.Equals ("InterScene")) 
		{
			StartCoroutine (LoadNextFrame());
		} else 
		{
			Destroy (gameObject);
		}
	}

	IEnumerator LoadNextFrame()
	{
		// Waiting two end-of-frames lets the intermediate scene render before the target load
		// starts.
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		if (useName) 
		{
			SceneManager.LoadSceneAsync (levelName);
		} else {
			SceneManager.LoadSceneAsync (index);
		}
	}
}
