/*
 * Places one or more cameras on an off-axis view from the position vector written by
 * AcelerometerCameraController. LateUpdate turns position.x and position.y, given as fractions of
 * the visible frame, into a local offset at distance position.z. It eases every camera in cams
 * toward that offset and turns each one to look back at the parent's origin. Awake falls back to
 * this object's Camera when cams is empty, and takes the starting distance from that camera. An
 * optional on-screen GUI edits the near and far clip planes of every camera.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System;

[ExecuteInEditMode]
public class Camera3D : MonoBehaviour {
	public Camera[] cams;
	public Vector3 position;
	Vector3 size = Vector3.zero;
    AcelerometerCameraController controller;
	float initialHeight, height;

	[Range(-0.6666667f, 0.6666667f)]
	public float x;

	[Range(-0.6666667f, 0.6666667f)]
	public float y;

    public float moveLerp = 4;

	public float zNear=15;
	public float zFar=1050;

	public bool wobble;

	[HideInInspector]
	public Vector3 normalPosition;

	public bool guiSlider=false;

	void Awake () {
		
        controller = GetComponent<AcelerometerCameraController>();

		if (cams == null || cams.Length == 0)
		{
			cams = new Camera[1];
			cams[0] = GetComponent<Camera> ();
		}

		// position.z holds a positive distance, so the camera's local z is negated here and
		// negated back in LateUpdate.
		position.z = -cams[0].transform.localPosition.z;
	}

	void LateUpdate () {
        Camera cam = cams[0];

        // Frame height visible at distance position.z. The width assumes a 4:3 ratio (1.3333333)
        // whatever the screen aspect is.
        height = GetHeight (cam, position.z);

		size.Set (1.3333333f * height, height, 0);
		Vector3  localPosition = cam.transform.localPosition;
        
        // position.x and position.y are scaled by half the frame size. Example: height 10 gives
        // width 13.33, so x = 0.5 puts local x at 13.33 * -0.25 ≈ -3.33.
        localPosition.Set (size.x * (-position.x / 2), -position.y * size.y / 2, -position.z);

		// Uses unscaled time, so the camera keeps easing while Time.timeScale is 0. A long frame
		// that pushes t past 1 makes Lerp snap straight to the target.
		float t=moveLerp * Time.unscaledDeltaTime;
		localPosition = Vector3.Lerp(cam.transform.localPosition,localPosition,t);
		foreach (Camera c in cams) {
            c.transform.localPosition = localPosition;
            // Each camera looks at the parent's origin, which keeps that point centred as the
            // camera moves.
            c.transform.localRotation = Quaternion.LookRotation(-localPosition, Vector3.up);
		}
	}


	/// <summary>
	/// Adds sine-driven shear terms with a peak of 0.1 to a standard perspective matrix, producing
	/// an oscillating distortion.
	/// </summary>
	void Wobble(Camera cam)
	{

		Matrix4x4 mt = Matrix4x4.Perspective(cam.fieldOfView,cam.aspect,cam.nearClipPlane,cam.farClipPlane);
			mt.m01+=Mathf.Sin(Time.time*1.2f)*0.1f;
			mt.m10+=Mathf.Sin(Time.time*1.5f)*0.1f;
		cam.projectionMatrix=mt;
	}

	/// <summary>
	/// Builds an OpenGL-style projection from the near-plane rectangle. a and b shift the frustum
	/// when the sides are not symmetric. c and d map depth so that near goes to -1 and far goes to
	/// 1.
	/// </summary>
	static Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far) {
		float x = 2.0f * near / (right - left);
		float y = 2.0f * near / (top - bottom);
		float a = (right + left) / (right - left);
		float b = (top + bottom) / (top - bottom);
		float c = -(far + near) / (far - near);
		float d = -(2.0f * far * near) / (far - near);
		float e = -1.0f;

		var mat = new Matrix4x4();
     
		mat [0, 0] = x;mat [0, 1] = 0;mat [0, 2] = a;mat [0, 3] = 0;
		mat [1, 0] = 0;mat [1, 1] = y;mat [1, 2] = b;mat [1, 3] = 0;
		mat [2, 0] = 0;mat [2, 1] = 0;mat [2, 2] = c;mat [2, 3] = d;
		mat [3, 0] = 0;mat [3, 1] = 0;mat [3, 2] = e;mat [3, 3] = 0;     
		return mat;
	}

	/// <summary>
	/// 2·d·tan(fov/2). Example: fov 60 at distance 10 gives 2·10·0.577 ≈ 11.55.
	/// </summary>
	public static float GetHeight (Camera cam, float distance) {
		return 2.0f * distance * Mathf.Tan (cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
	}

    /// <summary>
    /// Checks the aspect once a second and rebuilds the projection after the next physics step when
    /// it has changed. An assigned projectionMatrix does not follow aspect changes by itself.
    /// </summary>
    IEnumerator CheckAspect()
    {
        Camera cam = cams[0];
        float aspect = cam.aspect;
        while (true)
        {
            yield return new WaitForSeconds(1);
            if(!Mathf.Approximately(aspect,cam.aspect))
            {
                aspect = cam.aspect;
                yield return new WaitForFixedUpdate();
                cam.projectionMatrix = Matrix4x4.Perspective(cam.fieldOfView, cam.aspect, cam.nearClipPlane, cam.farClipPlane);
            }
        }
    }

    
	void OnGUI()
    {
        if(!guiSlider) return;
        float w = Screen.width*0.1f;
        float h = Screen.height*0.05f;

		string text;

		text = GUI.TextField(new Rect(50, Screen.height-h-25, w, h), zNear + "");
		// Keeps only digits and dots. If parsing still fails, TryParse sets zNear to 0.
		text = Regex.Replace(text, "[^0-9.]", "");
        float.TryParse(text, out zNear); 

		text = GUI.TextField(new Rect(Screen.width-50-w, Screen.height-h-25, w, h), zFar + "");
		text = Regex.Replace(text, "[^0-9.]", "");
        float.TryParse(text, out zFar);

        zNear = GUI.VerticalSlider(new Rect(25, h, w, Screen.height-2*h), zNear, 300, 0.01f);
        // The far slider's lower bound follows zNear, which keeps the far plane above the near
        // plane.
        zFar = GUI.VerticalSlider(new Rect(Screen.width-25, h, w, Screen.height-2*h), zFar, 2000, zNear+0.01f);

        foreach (Camera cam in cams)
        {
            cam.nearClipPlane = zNear;
            cam.farClipPlane = zFar;
        }
	}
}
