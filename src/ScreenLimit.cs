/*
 * Drives the Animator's X and Y parameters from the negated main-camera offset, damped by
 * dampTime, and marks the UITexture changed each frame so the UI redraws.
 */
using UnityEngine;

public class ScreenLimit : MonoBehaviour {

	private Camera3D cam;
	private Animator anim;
	private UITexture tex;
	public float dampTime = 0.1f;
	private int x, y;
	// Use this for initialization
	void Start () {
		cam = Camera.main.GetComponent<Camera3D>();
		anim = GetComponent<Animator>();
		tex = GetComponent<UITexture>();
		x = Animator.StringToHash("X");
		y = Animator.StringToHash("Y");
	}
	
	// Update is called once per frame
	void Update () {
		anim.SetFloat(x, -cam.position.x, dampTime, Time.deltaTime);
		anim.SetFloat(y, -cam.position.y, dampTime, Time.deltaTime);
		tex.MarkAsChanged();
	}
}
