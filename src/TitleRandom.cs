using UnityEngine;

public class TitleRandom : StateMachineBehaviour
{
	public int anim;
	//nextTime needs to be less then now for it to work first time
	private float nextTime = 0f;
	public float minDelay = 1f;
	public float maxDelay = 1f;
	public int maxAnims = 5;

	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Triggers every update until state exit sets the next delay.
		if (Time.time >= nextTime) {
			animator.SetTrigger ("Random");
			animator.SetInteger ("RandomAnim", anim);
		}
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		nextTime = Time.time + Random.Range (minDelay, maxDelay);
		// The int Range excludes maxAnims, giving 0..4 with the default.
		anim = Random.Range (0, maxAnims);
	}
}
