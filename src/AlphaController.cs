/*
 * Fires the hashed One or Zero trigger on the assigned Animator, and Reset fills that Animator
 * from the same object in the editor.
 */
using UnityEngine;

public class AlphaController : MonoBehaviour
{
	public static int oneHash = Animator.StringToHash("One");
	public static int zeroHash = Animator.StringToHash("Zero");

	public Animator anim;

	void Reset ()
	{
		anim = GetComponent<Animator>();
	}

	public void AlphaOne()
	{
		anim.SetTrigger(oneHash);
	}

	public void AlphaZero()
	{
		anim.SetTrigger(zeroHash);
	}
}
