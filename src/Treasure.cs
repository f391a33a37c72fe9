/*
 * Shrinks the object to nothing and moves and turns it toward a target once ChiquitoChiquito and
 * Move are called, deactivating it on a timer.
 */
using UnityEngine;

public class Treasure : MonoBehaviour
{
	public float speed = 2f;
	public float rotationSpeed = 25f;
	public float sizeSpeed = 0.1f;

	private Transform target;
	private bool chiquitoChiquito;
	private bool move;

	private void Reset()
	{
		enabled = false;
	}

	private void Update()
	{
		if(chiquitoChiquito)
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, Time.deltaTime * sizeSpeed);

		if(move)
		{
			transform.position = Vector3.MoveTowards(transform.position, target.position, Time.deltaTime * speed);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, target.rotation, Time.deltaTime * rotationSpeed);
		}
	}

	public void ChiquitoChiquito()
	{
		enabled = true;
		chiquitoChiquito = true;
	}

	public void Move(Transform t)
	{
		target = t;
		move = true;
		
		// The timer matches the shrink time: a unit scale has magnitude about 1.73, so at
		// sizeSpeed 0.1 it fires after about 17.3 s. Move does not enable the component itself.
		Invoke("Disable", transform.localScale.magnitude / sizeSpeed);
	}

	public void Animate()
	{
		gameObject.SetActive(true);
	}
	
	public void AnimationEnd()
	{
		gameObject.SetActive(false);
	}

	private void Disable()
	{
		gameObject.SetActive(false);
	}
}
