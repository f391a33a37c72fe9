/*
 * Plays the End state on the capsule and water animators and swaps idle particles for start
 * particles when StartAnimation is called, then reverts to the Start state and idle particles when
 * GameState reports a stop.
 */
using UnityEngine;

public class SpawnCapsule : MonoBehaviour, IGameState
{
	public Animator capsule;
	public Animator water;
	public ParticleSystem[] stopParticles;
	public GameObject[] startParticles;
	private ParticleSystem.EmissionModule em;
	public float capsuleDelay = 1f;

	private int hashStart;
	private int hashEnd;

	private void Awake()
	{
		GameState.AddListener(this);
		hashStart = Animator.StringToHash("Start");
		hashEnd = Animator.StringToHash("End");
	}

	public void StartAnimation()
	{
		capsule.Play(hashEnd);
		water.Play(hashEnd);
		// Emission is switched off rather than the systems stopped, so particles already emitted
		// finish their lives.
		foreach(ParticleSystem ps in stopParticles)
		{
			em = ps.emission;
			em.enabled = false;
		}
		foreach(GameObject go in startParticles)
		{
			go.SetActive(true);
		}
	}

	private void OnStopAnimation()
	{
		capsule.Play(hashStart);
		water.Play(hashStart);
		foreach(ParticleSystem ps in stopParticles)
		{
			em = ps.emission;
			em.enabled = true;
		}
		foreach(GameObject go in startParticles)
		{
			go.SetActive(false);
		}
	}
	public void OnGameStop()
	{
		OnStopAnimation();
	}
	
	public void OnGameStart()
	{
	}
	
	public void OnGamePause()
	{
	}
	
	public void OnGameResume()
	{
	}
}
