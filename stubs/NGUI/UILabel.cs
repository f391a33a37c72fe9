// Stand-in for NGUI's UILabel: a widget showing a text (NGUI is absent).
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField]
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}
}
