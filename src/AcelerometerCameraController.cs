/*
 * Turns device tilt into a camera offset for the Camera3D on the same object. Each frame, Update
 * reads the accelerometer through inputDirection, which smooths the reading against the previous
 * sample and points actualCoordinates along it. currentDiff then turns that rotation, clamped to
 * MAX_ANGLE degrees, into the camera's x/y position, and a second pass with a fixed 30 degree
 * limit fills normalPosition. originCoordinates is the calibration frame: OnGameStart and
 * SetOriginal aim it at the current gravity reading, or straight forward when GlobalConfig.IsPc.
 * The component starts disabled and is switched on and off by the game-state callbacks.
 */
using UnityEngine;

public class AcelerometerCameraController : MonoBehaviour, IGameState
{
    public enum InputType
    {
        Mouse, Joystick, Touch
    }
    private InputType lastInput = InputType.Joystick;
    
    bool isEditor { get { return Application.isEditor && !PlayerDot.instance.casos.UnityRemote;}}
    bool isPc { get { return Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer;}}

    private Camera3D cam;
    private Vector3 targetDiff, lastAcc;

    public float MAX_ANGLE = 30;
    /// <summary>
    /// Weight of the newest accelerometer sample in inputDirection's blend: 0.75 takes three
    /// quarters of the new reading and one quarter of the previous raw reading, and 1 turns
    /// smoothing off.
    /// </summary>
    public float accLowPassFilter = 0.75f;

	public bool deactivatePerspective;
	public bool hideCursor;

    public Transform originCoordinates;
    public Transform actualCoordinates;
    const float normalAngle = 30;

    /// <summary>
    /// Euler angles from Utiles.Angle180 are clamped to ±MAX_ANGLE and scaled by scale/180. Pitch
    /// and yaw are then swapped and negated, so yaw drives x and pitch drives y. Example with
    /// MAX_ANGLE 30 and scale 2: a pitch of 45 clamps to 30, becomes 30*2/180 ≈ 0.333, and ends up
    /// as y = -0.333.
    /// </summary>
    public Vector3 currentDiff
    {
        get
        {
            Vector3 diff = Utiles.Angle180(actualCoordinates.localEulerAngles);

            if (Mathf.Abs(diff.x) > MAX_ANGLE) diff.x = Mathf.Sign(diff.x) * MAX_ANGLE;
            if (Mathf.Abs(diff.y) > MAX_ANGLE) diff.y = Mathf.Sign(diff.y) * MAX_ANGLE;
            if (Mathf.Abs(diff.z) > MAX_ANGLE) diff.z = Mathf.Sign(diff.z) * MAX_ANGLE;

            diff *= scale / 180;

            diff.Set(-diff.y, -diff.x, diff.z);

            return diff;
        }
    }

    /// <summary>
    /// Same conversion as currentDiff but limited by the constant normalAngle, so the result does
    /// not change when MAX_ANGLE is tuned.
    /// </summary>
    public Vector3 normalDiff
    {
        get
        {
            Vector3 diff = Utiles.Angle180(actualCoordinates.localEulerAngles);

            if (Mathf.Abs(diff.x) > normalAngle) diff.x = Mathf.Sign(diff.x) * normalAngle;
            if (Mathf.Abs(diff.y) > normalAngle) diff.y = Mathf.Sign(diff.y) * normalAngle;
            if (Mathf.Abs(diff.z) > normalAngle) diff.z = Mathf.Sign(diff.z) * normalAngle;

            diff *= scale / 180;

            diff.Set(-diff.y, -diff.x, diff.z);

            return diff;
        }
    }

	/// <summary>
	/// Reading this getter consumes a sample: it overwrites lastAcc and normalInput. Update
	/// therefore reads it once per frame, before using normalInput. The blend is between the
	/// previous raw reading and the new one, not a running average. The result is mapped from
	/// originCoordinates.parent's local space into world space.
	/// </summary>
	public Vector3 inputDirection
	{
		get
		{
            Vector3 direction = Vector3.zero;
            
            Vector3 newAcc = Input.acceleration;
            
            direction = Vector3.Lerp(lastAcc, newAcc, accLowPassFilter);
            lastAcc = newAcc;
            
            normalInput = originCoordinates.parent.TransformDirection(direction * (normalAngle / 360));
            
            direction *= MAX_ANGLE / 360;
           
            return originCoordinates.parent.TransformDirection(direction);
        }
	}
    /// <summary>
    /// Written only by inputDirection. Update reads it afterwards for the normalPosition pass.
    /// </summary>
    Vector3 normalInput;

    /// <summary>
    /// scale sets the offset that currentDiff and normalDiff produce per 180 degrees of tilt.
    /// </summary>
    public float scale, lerp;

	void Awake ()
	{
		
		// -1 is SleepTimeout.NeverSleep, which keeps the screen from dimming while play comes only
		// from tilt.
		Screen.sleepTimeout = -1;
        cam = GetComponent<Camera3D>();
        if (!Application.isEditor)
            Cursor.lockState = CursorLockMode.Locked;

        // Stays off until OnGameStart, so Update does not move the camera outside a game.
        enabled = false;
        GameState.AddListener(this);

        // Reparented under RuntimeObjectHolder with identity rotation, so the calibration frame no
        // longer follows this object's own rotation.
        originCoordinates.SetParent(RuntimeObjectHolder.instance);
        originCoordinates.rotation=Quaternion.identity;
	}

	// Use this for initialization
	void Start ()
	{
	}

    /// <summary>
    /// Recalibrates so the current gravity reading becomes the neutral tilt. lastAcc is reset to
    /// that reading so the next smoothed sample does not blend from an older value.
    /// </summary>
    public void SetOriginal()
    {
        Vector3 direction = Vector3.zero;
        
        if (GlobalConfig.IsPc)
        {
            direction.z = 1;
        } else {
            direction = lastAcc = Input.acceleration;
        }
        
        originCoordinates.forward = originCoordinates.parent.TransformDirection(direction);

    }

	// Update is called once per frame
	void Update ()
	{
	    // Unity's null check also returns here once originCoordinates has been destroyed.
	    if(!originCoordinates) return;
		// Two passes share actualCoordinates. First the MAX_ANGLE input sets the live position,
		// then the normalAngle input sets normalPosition. z is preserved in both, so tilt only
		// moves x and y.
		actualCoordinates.forward = inputDirection;
        float z=cam.position.z;
        cam.position = currentDiff;
        cam.position.z = z;
        
        actualCoordinates.forward = normalInput;
        cam.normalPosition = normalDiff;
        cam.normalPosition.z = z;
	}

    /// <summary>
    /// Enables Update and calibrates the same way as SetOriginal.
    /// </summary>
    public void OnGameStart()
    {
        enabled = true;

        Vector3 direction = Vector3.zero;
        
        if (GlobalConfig.IsPc)
        {
            direction.z = 1;
        } else {
            direction = lastAcc = Input.acceleration;
        }
        
        originCoordinates.forward = originCoordinates.parent.TransformDirection(direction);
    }

    public void OnGameStop()
    {
        enabled=false;
        // Centers x and y; Camera3D's LateUpdate then eases the camera back to the middle.
        cam.position.x = cam.position.y = 0;
    }

    public void OnGamePause()
    {
    }

    public void OnGameResume()
    {
    }
}
