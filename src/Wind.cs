using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The emitter is read in Awake and its speed, lifetime and rate are rewritten on every force
/// change.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]

public class Wind : MonoBehaviour, IActivable, ITriggerIdentifier{
	/// <summary>
	/// Shared by every Wind, so only the zone the player last entered drives the animator layer.
	/// </summary>
	static Wind currentWind;
	[Serializable]
	public class WindForce{
		public string name;
		public float speed;
		public float lifetime;
		public float rate;
		public float forceDuration;
		public Vector3 direction;
	}

	public float waitOnStart;
	public WindForce[] forces;
	public IdentifyTrigger downArea;
	public IdentifyTrigger upArea;
	public bool animateWind;
	public float animateSpeed = 3;
	public WindSoundcontroller soundController;
	
	bool waiting;
	int currentForce;
	ParticleSystem particles;
	List<Rigidbody> rigs;
	IdentifyTrigger lastArea;
	Animator anim;

	void Awake(){
		if(forces.Length == 0){
			print("No hay fuerza");
			enabled = false;
			return;
		}
		
		// Starts at -1 so the first UpdateForce lands on index 0.
		currentForce = -1;
		rigs = new List<Rigidbody>();

		particles = GetComponent<ParticleSystem>();
		
		if(downArea)downArea.AddTriggerIdentifier(this);
		if(upArea)upArea.AddTriggerIdentifier(this);

		// With a start delay the component stays disabled, so FixedUpdate never indexes forces
		// while currentForce is still -1.
		if(waitOnStart > 0.01f)
			enabled = false;
		else UpdateForce();
	}

	void Start(){
		if(animateWind)anim = PlayerDot.instance.GetComponent<Animator>();
	}

	IEnumerator StartEntry(){
		if(waitOnStart > 0.01f){
			yield return new WaitForSeconds(waitOnStart);
			enabled = true;
			UpdateForce();
		}
	}

	void FixedUpdate(){
		// Force is scaled by deltaTime here, so direction holds a per-second amount rather than a
		// raw impulse.
		WindForce force = forces[currentForce];
		foreach(var r in rigs)
			r.AddForce(force.direction * Time.deltaTime);
	}
	
	void OnTriggerEnter(Collider c){
		Rigidbody rig = c.GetComponent<Rigidbody>();
		if(rig && !rigs.Contains(rig))
			rigs.Add(rig);

		if(animateWind && c.gameObject.layer == Layers.Player){
			currentWind = this;
			StartCoroutine(PlayerInside());
		}
	}

	void OnTriggerExit(Collider c){
		Rigidbody rig = c.GetComponent<Rigidbody>();
		if(rig && rigs.Contains(rig))
			rigs.Remove(rig);
		
		if(animateWind && c.gameObject.layer == Layers.Player)
			currentWind = null;
	}

	public void UpdateForce(){
		// A change cancels the timed change still waiting, so only one timed chain runs.
		CancelInvoke();

		// Cycles through forces and wraps to 0; with three forces the order is 0, 1, 2, 0 and so
		// on.
		currentForce ++;
		if(currentForce >= forces.Length)
			currentForce = 0;

		WindForce force = forces[currentForce];
		
		particles.startSpeed = force.speed;
		particles.startLifetime = force.lifetime;
		
		if(force.rate > 0){
			particles.Play();
			ParticleSystem.EmissionModule em = particles.emission;
			em.rate = new ParticleSystem.MinMaxCurve(force.rate);
			if(soundController)soundController.PlayWindSound();
		}else{
			particles.Stop();
			if(soundController)soundController.StopSound();
		}

		// A duration of zero or less keeps this force until a trigger area or a WindController
		// advances it.
		if(force.forceDuration > 0)
			Invoke("UpdateForce", force.forceDuration);
	}

	/// <summary>
	/// Raises animator layer 1 toward 1 while the current force blows and lowers it toward 0 when
	/// it does not, as during the start delay, before the first force is selected.
	/// </summary>
	IEnumerator PlayerInside(){
		// Start has not run yet on a zone still waiting its start delay.
		if(!anim)anim = PlayerDot.instance.GetComponent<Animator>();
		float w = anim.GetLayerWeight(1);
		while(currentWind && currentWind.Equals(this)){
			if(currentForce >= 0 && forces[currentForce].rate > 0)
				w += Time.deltaTime * animateSpeed;
			else
				w -= Time.deltaTime * animateSpeed;

			w = Mathf.Clamp(w, 0, 1);
			anim.SetLayerWeight(1, w);
			yield return new WaitForEndOfFrame();
		}
		// Once the player leaves, the weight falls to 0 unless another zone takes over first.
		while(!currentWind && w > 0){
			w = Mathf.Max(w - Time.deltaTime * animateSpeed, 0);
			anim.SetLayerWeight(1, w);
			yield return new WaitForEndOfFrame();
		}
	}
	
	public void Identify(IdentifyTrigger c, bool enter){
		if(enter){
			// Re-entering the same area does nothing, so one pass only advances the force once.
			if(!c.Equals(lastArea)){
				// The down area restarts the cycle, so the next UpdateForce selects force 0.
				if(c.Equals(downArea))
					currentForce = -1;

				UpdateForce();
				lastArea = c;
			}
		}
	}


	public void OnActivatorEnter() {
		StartCoroutine(StartEntry());
	}

	public void OnActivatorRestart() {
	}
}
