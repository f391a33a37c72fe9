/*
 * Swings a hanging platform sideways under tilt or joystick input while the player is in its area,
 * and passes the player's landing speed into it. Identify tracks presence and landings.
 * FixedUpdate applies the input force, caps speed at maxVelocity and frees the vine pivot once the
 * platform is past maximumPositionX.
 */
using UnityEngine;

public class HangingPlatform : MonoBehaviour, ITriggerIdentifier {
	Vector3 lastPlayerVelocity;
	Rigidbody playerRig;

	bool playerInside;
	bool firstEnter;

	public Rigidbody rig;
	public float forceMultiplier = 0.75f;
	public float accelerometerForce = 0.75f;
	public float maxVelocity = 25;
	public IdentifyTrigger ground;
	public IdentifyTrigger area;

	public Rigidbody vinePivotRig;
	public Transform maximumPositionX;

	void Start(){
		playerRig = PlayerDot.instance.rig;
		ground.AddTriggerIdentifier(this);
		area.AddTriggerIdentifier(this);
	}
	
	void LateUpdate(){
		lastPlayerVelocity = playerRig.velocity;
		lastPlayerVelocity.y *= 0.5f;
	}
	
	void FixedUpdate(){
		if(!playerInside)return;

		float accel;
		if(Application.isEditor)
		{
			if(PlayerDot.instance.casos.Solo4Ejes)
			{
				accel = Input.GetAxis("JoyAxis5");
			}
			else
			{
				accel = -Input.GetAxis("JoyAxis3");
			}
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
		{
			accel = -Input.GetAxis("JoyAxis3");
		}
		else
		{
			accel= Input.acceleration.x;
		}
		// Input 0.5 at a 0.02 step, with both factors at 0.75, pushes with 14.06 along x.
		accel = accel * accelerometerForce / Time.deltaTime;
		
		rig.AddForce(Vector3.right * accel * forceMultiplier);

		if(rig.velocity.magnitude > maxVelocity)
			rig.velocity = rig.velocity.normalized * maxVelocity;

		if(vinePivotRig != null)
		{
			if(rig.position.x > maximumPositionX.position.x){
				vinePivotRig.isKinematic = false;
			}
		}
	}
	
	public void Identify (IdentifyTrigger c, bool enter){
		if(c.Equals(area)){
			playerInside = enter;
			if(enter){
				firstEnter = true;
			}
		}else if(c.Equals(ground) && enter){
			
			if(firstEnter){
				firstEnter = false;
				// The first landing after entering the area adds all of the stored velocity, and
				// later landings add only its vertical part. For example, a velocity of (10,-20,0)
				// is stored as (10,-10,0), so the first landing adds (7.5,-7.5,0) and later ones
				// add (0,-7.5,0).
				rig.velocity+= lastPlayerVelocity * forceMultiplier;
			}else{
				rig.velocity+= Vector3.Scale(Vector3.up, lastPlayerVelocity * forceMultiplier);
			}
		}
	}
}
