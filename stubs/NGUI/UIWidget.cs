// Stand-in for NGUI's UIWidget: a UI element's colour and size, kept as data (NGUI is absent; nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected int mWidth = 100;
	[SerializeField]
	protected int mHeight = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	public void SetDimensions(int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	// Asks NGUI to rebuild the geometry; there is none to rebuild here.
	public void MarkAsChanged()
	{
	}
}
