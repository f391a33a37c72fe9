// Stand-in for NGUI's UITweener, the base of the tweens: plays its factor from 0 to 1 (or back) over its duration, frame by frame, then runs onFinished (NGUI is absent).
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public int tweenGroup;
	// As in NGUI, UI tweens count unscaled time by default, so they play while the game is paused.
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	bool mForward = true;
	bool mStarted;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public Direction direction
	{
		get { return mForward ? Direction.Forward : Direction.Reverse; }
	}

	// An enabled tween plays; it disables itself when it reaches its end.
	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			delta = 0f;
			mStarted = true;
		}
		float step = duration == 0f ? 1f : delta / duration;
		mFactor += mForward ? step : -step;
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
			Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mForward = forward;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	// Plays back toward the start if it has moved from it, else forward.
	public void Toggle()
	{
		mForward = mFactor > 0f ? !mForward : true;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor, false);
	}
}
