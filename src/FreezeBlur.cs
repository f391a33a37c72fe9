/*
 * Freezes the view behind a blurred snapshot while chosen objects stay sharp on top.
 * OnActivatorEnter toggles between StartBlur and StopBlur. StartBlur moves the dontBlur objects
 * onto layer, hides hideObjects, and enables an overlay camera copied from freezedCam that draws
 * only that layer. It also enables the component so OnRenderImage blurs one frame into
 * blurredTexture, which is then shown on uiTexture, optionally through a tween that must call
 * OnTweenEnd. StopBlur undoes these steps and releases the texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FreezeBlur : PostEffectsBaseC, IActivable
{
    
    [HeaderAttribute ("Blur Values\n")]	
    
    // Blur iterations - larger number means more blur.
    [RangeAttribute(1.0f, 4.0f)]
    public int blurIterations = 2;
    
    // Blur downsample. Higher values give better performance
    // (blur is rendered at lower resolution), but degraded look.
    [RangeAttribute(0.0f, 10.0f)]
    public int downsample = 1;

    // The size of the blur to apply to the image.
    // Value is usually between 0.5 and 3.0
    [RangeAttribute(0.0f, 10.0f)]
    public float blurSize = 3.0f;
    
    public bool enableBlur;
    public GameObject overlayPrefab;

    // Freeze Settings
    public Camera[] allCameras;	// Camera array for hide/show overlay cameras

    public Camera freezedCam; // Source camera

    public UITexture uiTexture;		// Overlay GUI TextureC
    public UIPlayTween textureTweenerForward;
    public UIPlayTween textureTweenerReverse;

    [RangeAttribute(0, 31)]
    public int layer;
    public string layerName;
    public bool recursive;
    public GameObject[] dontBlur;	// Put here objects to not be rendered on overlay render zero
    public GameObject[] hideObjects;	// Put here objects to be destroyed/hideObjects when freezing

    List<GameObject> dontBlurList=new List<GameObject>();	// The same as dontBlur, but with recursive childs
    List<int> prevLayers=new List<int>();					// Layers of dontBlurList objects before freezing

    bool blurred = false;
    Camera overlayCam; // Overlay camera struct
    LayerMask mask;
    RenderTexture blurredTexture;
    
    // --------------------------------------------------------
    // Blur kernels
    // --------------------------------------------------------
    public enum BlurType
    {
        StandardGauss = 0,
        SgxGauss = 1,
    }

    public BlurType blurType = BlurType.StandardGauss;
 
    public Shader optimiezedBlurShader;
    Material blurMaterial;


    void Awake()
    {
        // Takes a snapshot of the cameras that exist at Awake; cameras created later are not in
        // the array.
        allCameras= new Camera[Camera.allCamerasCount];
        Camera.GetAllCameras(allCameras);
        // The overlay camera prefab from Resources stays inactive under this object until
        // StartBlur.
        GameObject goCam=Instantiate(Resources.Load<GameObject>("Overlay Camera"));
        goCam.transform.parent=transform;
        overlayCam = goCam.GetComponent<Camera>();
        goCam.SetActive(false);
        layerName = LayerMask.LayerToName(layer);
        mask = LayerMask.GetMask(layerName);
		// Without a supported shader the toggle is off from the start, so OnActivatorEnter does
		// nothing.
		if (!CheckResources ()) {
			enableBlur = false;
		}
    }
 
    
    public void OnActivatorEnter ()
    {
        if(!enableBlur) return;
        
        if (blurred)
            StartCoroutine(StopBlur());
        else
            StartCoroutine(StartBlur());
    }


    /// <summary>
    /// Items added before StartBlur get their layers switched and restored with the rest. StopBlur
    /// clears the list.
    /// </summary>
    public void AddBlurItem(GameObject go,bool recursive)
    {
        dontBlurList.Add(go);

        if(recursive)
        {
            LoadObjectList(go);
        }
    }

    IEnumerator StopBlur()
    {
        blurred=false;

        if(textureTweenerReverse)
        {
            textureTweenerReverse.Play(true);
            // OnTweenEnd clears playingTween, so the tween must be set up to call it or this
            // coroutine keeps waiting.
            playingTween=true;

            while(playingTween)
                yield return null;
        } else uiTexture.gameObject.SetActive(false);

        // prevLayers[i] belongs to dontBlurList[i]. Both lists were filled in the same order in
        // StartBlur, are restored in reverse and cleared together here.
        int i=dontBlurList.Count;
        while(i-->0)
        {
            dontBlurList[i].layer=prevLayers[i];
        }
        dontBlurList.Clear();
        prevLayers.Clear();
        
        
        foreach (GameObject go in hideObjects)
            go.SetActive(true);
        
        overlayCam.gameObject.SetActive(false);
        
        RenderTexture.ReleaseTemporary(blurredTexture);
    }
    
    /// <summary>
    /// Depth-first: each child is added before its own children, so parents always come before
    /// their descendants in dontBlurList.
    /// </summary>
    void LoadObjectList(GameObject go)
    {
        for(int i = 0, max = go.transform.childCount; i < max; ++i)
        {
            GameObject child=go.transform.GetChild(i).gameObject;
            dontBlurList.Add(child);

            LoadObjectList(child);
        }
    }

    bool playingTween;
    IEnumerator StartBlur()
    {
        // Enabling the component lets OnRenderImage run once and fill blurredTexture before the
        // frame ends.
        blurred=enabled=true;

        foreach (GameObject go in dontBlur)
        {
            dontBlurList.Add(go);
            if(recursive) LoadObjectList(go);
        }
        
        // An object reached twice (listed directly and also as a descendant) is recorded twice.
        // The second record holds the blur layer, but the reverse restore in StopBlur applies the
        // first, original layer last.
        foreach (GameObject go in dontBlurList)
        {
            prevLayers.Add(go.layer);
            go.layer=layer;
        }

		foreach (GameObject go in hideObjects)
			go.SetActive(false);
        
        overlayCam.CopyFrom(freezedCam);
        overlayCam.clearFlags = CameraClearFlags.Depth; // Transparent background!
        overlayCam.cullingMask = mask; // Only the selected layer
        overlayCam.depth = freezedCam.depth + 1; // To set over original camera
        overlayCam.transform.parent = freezedCam.transform.parent;
        overlayCam.transform.position = freezedCam.transform.position;
        overlayCam.transform.rotation = freezedCam.transform.rotation;
        overlayCam.gameObject.SetActive(true);
        
        // Waits until this frame's rendering, including OnRenderImage, has finished, so
        // blurredTexture is filled.
        yield return new WaitForEndOfFrame();
        
        uiTexture.mainTexture = blurredTexture;
        
        if(textureTweenerForward)
        {
            textureTweenerForward.Play(true);
            playingTween=true;

            while(playingTween)
                yield return null;
        } else uiTexture.gameObject.SetActive(true);
    }

    public void OnTweenEnd()
    {
        playingTween=false;
    }
 
    // --------------------------------------------------------
    // Main function
    // --------------------------------------------------------
    public override bool CheckResources()
    {
        CheckSupport(false);
 
        blurMaterial = CheckShaderAndCreateMaterial(optimiezedBlurShader, blurMaterial);
 
        if (!isSupported)
            ReportAutoDisable();
        return isSupported;
    }
 
    void OnDisable()
    {
    }
 
    // Performs one blur iteration.
    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
        if(!enabled) return;

        if (CheckResources() == false)
        {
            Graphics.Blit (source, blurredTexture);
            enabled = false;
            Debug.LogError("Not supported");
            return;
        }
 
 
        // Example: downsample 1 halves each side, turning 1920x1080 into 960x540 with widthMod
        // 0.5, so blurSize 3 gives a sample offset of 1.5.
        float widthMod = 1.0f / (1.0f * (1<<downsample));

        blurMaterial.SetVector ("_Parameter", new Vector4 (blurSize * widthMod, -blurSize * widthMod, 0.0f, 0.0f));
        source.filterMode = FilterMode.Bilinear;

        int rtW = source.width >> downsample;
        int rtH = source.height >> downsample;
 
        // downsample
        blurredTexture = RenderTexture.GetTemporary (rtW, rtH, 0, source.format);
 
        blurredTexture.filterMode = FilterMode.Bilinear;
        // Pass 0 downsamples the frame into the first texture.
        Graphics.Blit (source, blurredTexture, blurMaterial, 0);
 
        // StandardGauss uses passes 1 and 2; SgxGauss uses passes 3 and 4.
        var pass = (blurType == BlurType.StandardGauss) ? 0 : 2;
 
        // Each iteration widens the offset by 1, so iteration 1 uses 2.5 in the example above.
        // Each temporary is released once the next one holds the result, leaving only the final
        // blurredTexture for StopBlur.
        for(int i = 0; i < blurIterations; i++)
        {
            float iterationOffs = (i*1.0f);
            blurMaterial.SetVector ("_Parameter", new Vector4 (blurSize * widthMod + iterationOffs, -blurSize * widthMod - iterationOffs, 0.0f, 0.0f));
 
            // vertical blur
            RenderTexture blur1 = RenderTexture.GetTemporary (rtW, rtH, 0, source.format);
            blur1.filterMode = FilterMode.Bilinear;
            Graphics.Blit (blurredTexture, blur1, blurMaterial, 1 + pass);
            RenderTexture.ReleaseTemporary (blurredTexture);
            blurredTexture = blur1;
 
            // horizontal blur
            blur1 = RenderTexture.GetTemporary (rtW, rtH, 0, source.format);
            blur1.filterMode = FilterMode.Bilinear;
            Graphics.Blit (blurredTexture, blur1, blurMaterial, 2 + pass);
            RenderTexture.ReleaseTemporary (blurredTexture);
            blurredTexture = blur1;
        }
        // The component turns itself off after producing the texture, so the blur runs once per
        // StartBlur.
        enabled=false;
    }

    public void OnActivatorRestart()
    {
    }
}
