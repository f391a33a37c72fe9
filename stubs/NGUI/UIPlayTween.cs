// Stand-in for NGUI's UIPlayTween: plays the UITweeners of a target together and runs onFinished when they have all finished; it is the game's IActivable too (NGUI is absent).
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Unlike NGUI's, this one has no trigger event of its own and plays only when Play or
/// OnActivatorEnter is called.
/// </summary>
public class UIPlayTween : MonoBehaviour, IActivable
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UITweener[] mTweens;
	int mActive;

	GameObject target
	{
		get { return tweenTarget == null ? gameObject : tweenTarget; }
	}

	public void Play(bool forward = true)
	{
		mActive = 0;
		if (!target.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay)
				return;
			target.SetActive(true);
		}
		if (playDirection == Direction.Reverse)
			forward = !forward;
		// Only the target's own tweens are used; NGUI's includeChildren option has no counterpart
		// here.
		mTweens = target.GetComponents<UITweener>();
		foreach (UITweener tw in mTweens)
		{
			if (tw.tweenGroup != tweenGroup)
				continue;
			++mActive;
			EventDelegate.Add(tw.onFinished, OnFinished, true);
			if (playDirection == Direction.Toggle)
				tw.Toggle();
			else
			{
				if (resetOnPlay)
				{
					tw.Play(forward);
					tw.ResetToBeginning();
				}
				tw.Play(forward);
			}
		}
	}

	void OnFinished()
	{
		if (--mActive != 0)
			return;
		EventDelegate.Execute(onFinished);
		if (disableWhenFinished == DisableCondition.DoNotDisable || mTweens == null)
			return;
		foreach (UITweener tw in mTweens)
			if (tw.tweenGroup == tweenGroup && (tw.enabled || (int)tw.direction != (int)disableWhenFinished))
				return;
		mTweens = null;
		target.SetActive(false);
	}

	public void OnActivatorEnter()
	{
		Play(true);
	}

	// Stops the tweens and puts them back where playing forward starts.
	public void OnActivatorRestart()
	{
		mActive = 0;
		float start = playDirection == Direction.Reverse ? 1f : 0f;
		foreach (UITweener tw in target.GetComponents<UITweener>())
		{
			if (tw.tweenGroup != tweenGroup)
				continue;
			tw.enabled = false;
			tw.tweenFactor = start;
			tw.Sample(start, false);
		}
	}
}
