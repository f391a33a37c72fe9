// Stand-in for NGUI's UISlider: a 0..1 value that runs onChange when it changes (NGUI is absent).
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField]
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v)
				return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}
