/*
 * Plays every UIPlayTween found under this object in Awake, forward or in reverse, with one call.
 */
using UnityEngine;

public class PlayGroup : MonoBehaviour
{
	UIPlayTween[] tweens;

	void Awake()
	{
		tweens = GetComponentsInChildren<UIPlayTween>();
	}

	public void Play(bool forward = true)
	{
		foreach(var tween in tweens)
		{
			tween.Play(forward);
		}
	}
}
