/*
 * Presses the parent Rigidbody down at the player's position: enterForce once on entry, stayForce
 * every physics step while the player is inside, and exitForce on leaving. A sound plays on entry
 * unless it is already playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SlidingArea : MonoBehaviour {
	public float stayForce;
	public float enterForce;
	public float exitForce;

	AudioSource source;
	Vector3 originalPosition;
	Transform player;
	Rigidbody rig;

	void Awake () {
		source = GetComponent<AudioSource>();
		source.playOnAwake = false;
		source.loop = false;
		rig = GetComponentInParent<Rigidbody>();
	}

	void FixedUpdate(){
		if(!player)return;

		AddForce(stayForce);
	}

	void OnTriggerEnter(Collider c){
		if(c.gameObject.layer == Layers.Player){
			player = c.transform;

			AddForce(enterForce);
			PlayCollapseSound();
		}
	}

	void OnTriggerExit(Collider c){
		if(c.gameObject.layer == Layers.Player){
			// The force is applied before player is cleared, since AddForce reads the player's
			// position.
			AddForce(exitForce);
			player = null;
		}
	}

	void PlayCollapseSound(){
		if(!source.isPlaying)
			source.Play();
	}

	void AddForce(float force){
		rig.AddForceAtPosition(Vector3.down * force, player.position);
	}
}
