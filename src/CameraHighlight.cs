/*
 * Fades a semi-transparent filter over the main view by moving its material's alpha between 0 and
 * filterColor.a. Update advances currentTime by fadeDir, clamped to 0..fadeDuration, and sets the
 * alpha from currentTime / fadeDuration, so other methods steer the fade only through fadeDir.
 * Awake merges the highlight camera's culling mask into the main camera, disables the helper
 * cameras and the filter renderer, and registers for pre-respawn. OnRespawn cancels pending Invoke
 * calls and clears the alpha.
 */
using UnityEngine;

public class CameraHighlight : MonoBehaviour, IActivable, IRespawn
{
    public static CameraHighlight instance;

	[TooltipAttribute ("0 = current, 1 = current + current.next, 2 = current + current.next + current.next.next... etc.")]
	public int platformsToHightlight = 1;

    public float fadeDuration;
	public float highlightDuration;
	public Color filterColor=new Color(0, 0, 0, .65f);

    public MonoBehaviour[] otherEffects;

    public Camera highlightCamera;
    public Camera filterCamera;
    
    Camera cam;	// Ref to main camera

    float currentTime=0;
    float fadeDir;
    
    Platform highlighted;
    
    // Ghost Filter vars
    public Renderer filterObject;
    Material filterMaterial;
    public Platform[] specialHighlight;
    bool highlightEnable;

    public void Awake()
    {
        // Keeps a single live instance: any previous component is destroyed and this one becomes
        // the static reference.
        if(instance) Destroy(instance);
        instance=this;

        cam = GetComponent<Camera>();
        // The main camera also renders the highlight camera's layers, so those layers show without
        // the extra camera.
        cam.cullingMask|=highlightCamera.cullingMask;
        highlightCamera.enabled=filterCamera.enabled=false;
        filterObject.enabled=false;

        // sharedMaterial is edited directly, so alpha changes reach every renderer using that
        // material asset.
        filterMaterial=filterObject.sharedMaterial;
        Color filterTransparentColor=filterColor;
        filterTransparentColor.a=0;
        filterMaterial.color=filterTransparentColor;
        
        Respawn.AddToPreRespawnList(this);

        highlightEnable=true;
    }

    public void Highlight()
    {
    }
    

    void HighlightEnd()
    { 
        fadeDir = -1;
    }

    void FadeOutEnd()
    {
    }
    
    void Update ()
    {
		// Example: with fadeDuration 0.5, fadeDir -1 and currentTime 0.5, the alpha reaches 0
		// after half a second.
		currentTime = Mathf.Clamp (currentTime + Time.deltaTime * fadeDir, 0, fadeDuration);

        Color filterTransparentColor = filterMaterial.color;
        filterTransparentColor.a = Mathf.Lerp (0, filterColor.a, currentTime / fadeDuration);
        
        filterMaterial.color=filterTransparentColor;
    }

    public void OnRespawn()
    {
        if(!enabled) return;

		CancelInvoke ();
        
        Color filterTransparentColor=filterMaterial.color;
        filterTransparentColor.a=0;
        filterMaterial.color=filterTransparentColor;

        FadeOutEnd();
    }

    public void OnActivatorEnter()
    {
        OnRespawn();
        // Each activation clears the filter and flips highlightEnable.
        highlightEnable=!highlightEnable;
    }

    public void OnActivatorRestart()
    {
    }
}
