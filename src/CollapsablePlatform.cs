/*
 * Drops a platform's parent Rigidbody when the player or another ground object touches it, with an
 * optional spin and a scatter into loose parts. The body starts kinematic and the component
 * disabled; Collapse frees the body once and enables FixedUpdate's spin only when rotate is set. A
 * ground hit also collapses any CollapsablePlatform under the other object. OnRespawn restores the
 * kinematic body, base and parts and cancels pending delayed calls.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CollapsablePlatform : MonoBehaviour, IRespawn{
	public Vector3 force;
	public Vector3 partsForce;
	public bool rotate;
	[Range(0, 100)]
	public float rotationSpeed;
	public Transform partsHolder;
	public Transform baseTransform;
	public float playerCollapseDelay;
	public int activationCount;
	public bool onlyPlayer;

	public float soundTimeout = 0.01f;
	public float deactivateDelay = 0.5f;

	Rigidbody rig;
	BoxCollider col;
	float angle;
	AudioSource source;
	bool broken;
	Transform[] childs;
	int currentActivationCount;

	static GameObject soundController;
	GameObject soundInstance;

	Platform platform;

	void Awake(){
		Respawn.AddToRespawnList(this, 0);
		rig = GetComponentInParent<Rigidbody>();
		col = transform.parent.GetComponent<BoxCollider>();
		source = GetComponent<AudioSource>();
		rig.isKinematic = true;
		enabled = false;
		
		if(partsHolder){
			childs = new Transform[partsHolder.childCount];
			for(int i=0; i < partsHolder.childCount;i++)
				childs[i] = partsHolder.GetChild(i);
		}

		currentActivationCount = activationCount;

		platform = GetComponentInParent<Platform>();

		if(soundController == null)
		{
			soundController = Resources.Load<GameObject>("CollapsableSoundController");
		}
	}

	void FixedUpdate () {
		transform.parent.Rotate(Vector3.up, angle * Time.deltaTime, Space.World);
	}
	
	void OnTriggerEnter(Collider c){
		if(c.gameObject.layer == Layers.Player){
			if(activationCount > 0){
				// The counter reaches zero only once per respawn; further touches drive it
				// negative, so the delayed collapse is scheduled a single time.
				currentActivationCount --;
				if(currentActivationCount == 0){
					Invoke("DeactivateBase", deactivateDelay);
					if(playerCollapseDelay < 0.01f)
						Collapse();
					else Invoke("Collapse", playerCollapseDelay);
				}
			}else{
				// When activationCount is zero or less, every touch calls Collapse, which ignores
				// calls after the first.
				Collapse();
			}
		}else if(!onlyPlayer && c.gameObject.layer == Layers.Ground){
			// Skips the platform's own parent collider.
			if(!c.transform.Equals(transform.parent)){
				Collapse();
				activeAudioEffect();
				CollapsablePlatform cp = c.GetComponentInChildren<CollapsablePlatform>();
			
				if(cp)cp.Collapse();

				if(partsHolder){
					broken = true;
					this.enabled = false;
					col.enabled = false;
					Invoke("DeactivateBase", deactivateDelay);
					// Each part gets a collider and a body if it lacks them, plus a push of
					// partsForce, and leaves the hierarchy so that it falls on its own.
					foreach(var t in childs){
						BoxCollider bc = t.GetComponent<BoxCollider>();
						Rigidbody r = t.GetComponent<Rigidbody>();
						if(bc == null)
							bc = t.gameObject.AddComponent<BoxCollider>();
						if(r == null)
							r = t.gameObject.AddComponent<Rigidbody>();
						r.AddForce(partsForce);
						t.parent = RuntimeObjectHolder.instance;
					}
				}
			}
		}
	}

	void DeactivateBase(){
		if(baseTransform){
			baseTransform.gameObject.SetActive(false);
		}
	}

	
	public void Collapse(){
		if(rig.isKinematic && !broken){
			rig.isKinematic = false;
			rig.AddForceAtPosition(force, transform.position);
			enabled = rotate;
			// Integer Random.Range excludes 3, so the power is 1 or 2, and the spin is
			// -rotationSpeed or +rotationSpeed degrees per second.
			angle = rotationSpeed * Mathf.Pow(-1,Random.Range(1, 3));
			activeAudioEffect();
		}
	}

	void PlaySound(){
		if(source){
			source.Play();
		}
	}
	
	public void OnRespawn(){
		this.enabled = broken = false;
		rig.isKinematic = true;
		
		if(baseTransform){
			baseTransform.gameObject.SetActive(true);
		}

		if(partsHolder){
			col.enabled = true;
			foreach(var t in childs){
				BoxCollider bc = t.GetComponent<BoxCollider>();
				Rigidbody r = t.GetComponent<Rigidbody>();
				Destroy(bc);
				Destroy(r);
				t.parent = partsHolder;
				t.SendMessage("OnRespawn", SendMessageOptions.DontRequireReceiver);
			}
		}

		// Drops any Collapse or DeactivateBase still queued by Invoke, so a reset platform does
		// not fall or lose its base afterward.
		CancelInvoke();

		currentActivationCount = activationCount;
	}

	void activeAudioEffect(){
		if(soundInstance == null)
		{
			// The pooled sound object is fetched once and kept under this platform for later
			// collapses.
			soundInstance = LevelGenerator.pool.GetObject(soundController);
			soundInstance.transform.parent = transform;
		}

		AudioSource audio = soundInstance.GetComponent<AudioSource>();
		if(audio != null)
		{
			AudioMaterial audioMaterial = platform.soundSet;
			if(audioMaterial != null)
			{
				// Integer Random.Range excludes the length, so any clip in CollapsedSounds can be
				// picked.
				audio.clip = audioMaterial.CollapsedSounds[Random.Range(0, audioMaterial.CollapsedSounds.Length)];
			}
			else
				print("No se encontro SoundSet");

			audio.PlayWithRandomPitch(0.75f, 1.5f);
		}
		else
		{
			print("Source is Null");
		}
	}
}
