// Stand-in for NGUI's UIToggle: an on/off state that a tap (the OnClick message) flips, running onChange when it changes (NGUI is absent).
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField]
	bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value)
				return;
			mIsActive = value;
			EventDelegate.Execute(onChange);
		}
	}

	void OnClick()
	{
		if (enabled)
			value = !value;
	}
}
