/*
 * Plays a texture array as a flipbook on a RawImage while scene 1 loads in the background. At
 * stopAtFrame it shows a loading screen and waits for loading to finish, then plays the rest and
 * lets the scene activate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayMovie : MonoBehaviour
{
    public Texture[] textures;
    public GameObject loadingScreen;
    private int currentFrame;
    public int fps = 24;
    public int stopAtFrame = 80;

    private float delta;
    private float currentTime;

    private bool hasStopped;
    private RawImage img;

    AsyncOperation async;

    // Use this for initialization
    void Start()
    {
        img = GetComponent<RawImage>();
        img.texture = textures[0];
        delta = 1f / fps;
        async =SceneManager.LoadSceneAsync(1);
        async.allowSceneActivation = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Unity holds progress at 0.9 while allowSceneActivation is false, so reaching 0.9 means
        // loading is done.
        if (hasStopped && async.progress < 0.9f)
            return;

        currentTime += Time.deltaTime;

        if (currentTime >= delta)
        {
            currentTime = 0;
            currentFrame++;
            if (currentFrame == stopAtFrame && !hasStopped)
            {
                // The negative timer adds about three seconds of hold before the next frame,
                // counted once loading lets Update run again.
                currentTime =-3;
                hasStopped = true;
                loadingScreen.SetActive(true);
            }
            else if (currentFrame >= textures.Length)
            {
                enabled = false;
                async.allowSceneActivation = true;
                return;
            }

            img.texture = textures[currentFrame];
        }
    }

    public void OrderTextures()
    {
        var tempTexture = new Texture[textures.Length];
        for (int i = 0; i < textures.Length; i++)
        {
            var tex = textures[i];
            int l = tex.name.Length;
            // Texture names must end in four digits that give the frame index; for example, a name
            // ending in 0007 goes to index 7.
            string substr = tex.name.Substring(l - 4, 4);
            int index = int.Parse(substr);
            tempTexture[index] = tex;
        }
        textures = tempTexture;
    }
}
