/*
 * A singleton created from a Resources prefab on first access and kept across scene loads. It
 * holds two groups of mixer snapshots. Each state method starts a transition for every snapshot in
 * its group over the given delay.
 */
using UnityEngine;
using UnityEngine.Audio;

public class RuntimeAudioResources : MonoBehaviour {

    private static RuntimeAudioResources _instance;
    public static RuntimeAudioResources instance
    {
        get
        {
            if (!_instance)
            {
                GameObject prefab = Resources.Load<GameObject>("AudioResource");

                GameObject obj = GameObject.Instantiate(prefab);

                _instance = obj.GetComponent<RuntimeAudioResources>();

                // Only the first access creates and marks the object, because later accesses find
                // _instance already set.
                DontDestroyOnLoad(obj);

            }

            return _instance;
        }
    }

    public AudioMixerSnapshot[] DeathSnapshots;
    public AudioMixerSnapshot[] InGameSnapshots;

    /// <summary>
    /// Runs after each level load: the object is reparented under RuntimeObjectHolder and the
    /// in-game snapshots are restored, undoing a death state left from the previous level.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        // Checks the field rather than the property, so a level load alone never instantiates the
        // prefab.
        if (_instance)
        {
            transform.parent = RuntimeObjectHolder.instance;

            InGameSoundState();
        }
    }

    public void OnDeathSoundState(float delay = 1)
    {
        foreach (AudioMixerSnapshot snapshot in DeathSnapshots)
        {
            snapshot.TransitionTo(delay);
        }
    }

    public void InGameSoundState(float delay = 0.1f)
    {
        foreach (AudioMixerSnapshot snapshot in InGameSnapshots)
        {
            snapshot.TransitionTo(delay);
        }
        
    }

}
