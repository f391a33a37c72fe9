/*
 * A singleton, created from a Resources prefab on first use, that crossfades looping music for the
 * current level theme and background type. Change stores the new pair and, only when it differs
 * from the last one, restarts the ChangeVolume coroutine. That coroutine fades out whatever is
 * playing, then fades in a random clip for the stored pair. OnGameStop runs it with a negative
 * target, so the coroutine only fades out. StopAllCoroutines before each start keeps two fades
 * from working on the volume at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class ThemeSoundsController : MonoBehaviour, IGameState
{
    private static ThemeSoundsController _instance;
    private static ThemeSoundsController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Instantiate(Resources.Load<GameObject>("Theme Sounds")).GetComponent<ThemeSoundsController>();
            }
            return _instance;
        }
    }


    [Serializable]
    public class ThemeClips
    {
        public string name = "Theme name";
        public AudioClip[] outside;
        public AudioClip[] inside;

        /// <summary>
        /// Only 0 (outside) and 2 (inside) map to arrays. Any other index logs a message and
        /// returns null, which ChangeVolume treats as nothing to play.
        /// </summary>
        public AudioClip[] Get(int i)
        {
            if (i == 0)
            {
                return outside;
            }
            else if (i == 2)
            {
                return inside;
            }
            else
            {
                print("Wrong index");
                return null;
            }
        }
    }

    public ThemeClips[] themeClips;

    private AudioSource source;
    
    private float currentVolume;

    /// <summary>
    /// The -1 values match no real theme or type, so the first Change call always starts music.
    /// </summary>
    private int currentTheme = -1;
    private int currentType = -1;

    void Awake()
    {
        source = GetComponent<AudioSource>();
        source.loop = true;
        // Starting at zero volume makes the first fade-in rise from silence.
        source.volume = 0;

        GameState.AddListener(this);
    }
    
    public static void ThemeChange(int bgType)
    {
        instance.Change(bgType);
    }

    public void Change(int backgroundType)
    {
        if(currentTheme != LevelGenerator.theme || currentType != backgroundType)
        {
            currentTheme = LevelGenerator.theme;
            currentType = backgroundType;

            // Cancels a fade still in progress. The new fade-out then starts from whatever volume
            // it reached.
            StopAllCoroutines();
            StartCoroutine(ChangeVolume(1));
        }
    }

    IEnumerator ChangeVolume(float newVolume, float transitionDuration = 1)
    {
        //fade out old clip
        if (source.isPlaying)
        {
            while (source.volume > 0)
            {
                yield return null;
                // The frame is yielded before each step. With a 1-second duration at 60 fps,
                // volume falls about 0.0167 per frame, so roughly 60 frames go from 1 to 0.
                source.volume = Mathf.Clamp01(source.volume - Time.deltaTime / transitionDuration);
            }

            source.volume = 0;
            source.Stop();
        }

        //play and add new clip
        if (newVolume > 0)
        {
            // currentTheme comes from LevelGenerator.theme and is used directly as an index, so it
            // must be within themeClips.
            AudioClip[] clips = themeClips[currentTheme].Get(currentType);

            if (clips != null && clips.Length > 0)
            {
                AudioClip selectedClip = clips[UnityEngine.Random.Range(0, clips.Length)];

                source.clip = selectedClip;
                source.Play();
                
                // The fade-in mirrors the fade-out: it rises from 0 to 1 over transitionDuration
                // seconds, one step per frame.
                while (source.volume < 1)
                {
                    yield return null;
                    source.volume = Mathf.Clamp01(source.volume + Time.deltaTime / transitionDuration);
                }

                source.volume = 1;
            }
        }
    }

    /// <summary>
    /// Only OnGameStop reacts. The other game-state callbacks leave the music unchanged.
    /// </summary>
    public void OnGameStart()
    {

    }

    public void OnGamePause()
    {

    }

    public void OnGameResume()
    {

    }

    public void OnGameStop()
    {
        StopAllCoroutines();
        StartCoroutine(ChangeVolume(-1));
    }
}
