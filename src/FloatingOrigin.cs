/*
 * When the player enters its trigger, shifts the world back by this object's position on the
 * chosen axes at the end of the frame. The listed transforms, the respawn start point, runtime
 * objects, both player dots and legacy particles all move by the same amount.
 */
using UnityEngine;
using System.Collections;

public class FloatingOrigin : MonoBehaviour 
{
	public Transform[] moveObjects;
	public Vector3 axis;
	private bool waitTwoFrames;
	
	private void OnTriggerEnter(Collider c)
	{
		// waitTwoFrames blocks re-entry until a second end of frame has passed after the shift.
		if(waitTwoFrames || GameState.isStopped) return;
		if(c.gameObject.layer == Layers.Player)
		{
			waitTwoFrames = true;
			StartCoroutine(Move());
		}
	}
	
	private IEnumerator Move()
	{
		yield return new WaitForEndOfFrame();
		// With this object at (500,3,0) and axis (1,0,0), everything moves by (-500,0,0).
		Vector3 distance = Vector3.Scale(transform.position, axis);
		Respawn.initialPosition -= distance;
		foreach(Transform t in moveObjects)
		{
			t.position -= distance;
		}
		RuntimeObjectHolder.instance.position -= distance;
		if(PlayerDot.instance != null)
		{
			PlayerDot.instance.transform.position -= distance;
		}
		if(PlayerDot.other != null)
		{
			PlayerDot.other.transform.position -= distance;
		}

		Object[] objects = FindObjectsOfType(typeof(ParticleEmitter));
		foreach(Object o in objects)
		{
			ParticleEmitter pe = (ParticleEmitter)o;
			Particle[] emitterParticles = pe.particles;
			
			for (int i = 0; i < emitterParticles.Length; i++)
			{
				emitterParticles[i].position -= distance;
			}
			
			// Assigning the edited array back applies the shifted positions.
			pe.particles = emitterParticles;
		}
		yield return new WaitForEndOfFrame();
		waitTwoFrames = false;
	}
}
