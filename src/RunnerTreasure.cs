/*
 * A collectible prize slot that borrows a shared pooled graphic each time it respawns. OnRespawn
 * activates it, takes a graphic, resets its effects and randomly picks the big form; a player
 * touching it then scores one prize, plays the pickup effects and schedules SaveObject. SaveObject
 * returns the graphic to the pool and deactivates the slot, and OnDisable does the same for a slot
 * switched off before collection.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RunnerTreasure : MonoBehaviour, IRespawn
{
	[Range(0f, 1f)]
	public float appearChance = 0.25f;
	
	private ParticleSystem[] particles;
	private Animator anim;

	private ParticleSystem.EmissionModule em;

	private GameObject prizeInstance;
	private PrizeSettings prizeSettings;

	private static GameObject prizeGraphic;
	private GameObject[] particlesToOn;

	private bool triggered;
	private bool spawned;

	static int smallHash = Animator.StringToHash("Small");
	static int bigHash = Animator.StringToHash("Big");

	#region Unity Methods
	private void Reset()
	{
		GetComponent<BoxCollider>().isTrigger = true;
		gameObject.layer = Layers.Triggers;
	}

	private void Start()
	{
		if(transform.childCount>0)
			transform.GetChild(0).gameObject.SetActive(false);
	}

	private void SetPrizeInstance()
	{
		// The graphic prefab is static, so it is loaded once and shared by every treasure.
		if(prizeGraphic == null)
		{
			prizeGraphic = Resources.Load<GameObject>("PrizeGraphics");
			smallHash = Animator.StringToHash("Small");
			bigHash = Animator.StringToHash("Big");
		}
		prizeInstance = LevelGenerator.pool.GetObject(prizeGraphic);
		prizeInstance.transform.position = transform.position;
		prizeSettings = prizeInstance.GetComponent<PrizeSettings>();
		anim = prizeSettings.animation;
		anim.enabled = true;
	}

	private void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.layer == Layers.Player)
		{
			if(triggered || !spawned)
			{
				print ("Prize Triggered: " + triggered + "; Spawned: " + spawned);
				return;
			}

			triggered = true;

			PrizeSound.PlaySound();
			// Turning off the collider and setting triggered stop a second pickup before the
			// graphic is returned.
			transform.GetComponent<BoxCollider>().enabled = false;
			foreach(ParticleSystem part in prizeSettings.particlesToOffEmision)
			{
				em = part.emission;
				em.enabled = false;
			}

			anim.ResetTrigger(bigHash);
			anim.SetTrigger(smallHash);
			PlayerScore.IncreasePrize(1);
			RunnerTutorialUI.ShowPrize ();

			foreach(GameObject pRef in prizeSettings.particlesToOnEmision)
			{
				pRef.SetActive(true);
			}
			Invoke("SaveObject", prizeSettings.deleayToOff);
		}
	}

	private void OnDisable()
	{
		if(!triggered && spawned)
		{
			SaveObject();
		}
	}
	#endregion

	private void SaveObject()
	{
		spawned = false;
		if(prizeInstance != null)
			LevelGenerator.pool.SaveObject(prizeInstance);
		// Deactivating fires OnDisable, which does nothing here because spawned is already false.
		gameObject.SetActive(false);
	}
	#region IRagenerable
	public void OnRespawn()
	{
		gameObject.SetActive(true);
		
		SetPrizeInstance();

		triggered = false;
		spawned = true;
		transform.GetComponent<BoxCollider>().enabled = true;

		// The pooled graphic may come from an earlier pickup, so its glow and pickup effects are
		// reset whichever form is drawn.
		foreach(ParticleSystem part in prizeSettings.particlesToOffEmision)
		{
			em = part.emission;
			em.enabled = true;
		}
		foreach(GameObject pRef in prizeSettings.particlesToOnEmision)
		{
			pRef.SetActive(false);
		}

		float value = Random.Range(0f, 1f);
		// With appearChance 0.25 the big form is chosen when value is 0.75 or more; otherwise no
		// trigger is set.
		if(value >= 1f - appearChance)
		{
			anim.ResetTrigger (smallHash);
			anim.SetTrigger (bigHash);
		}
	}
	#endregion
}
