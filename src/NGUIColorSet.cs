using UnityEngine;

/// <summary>
/// Forces the widget's color every frame, overriding changes made elsewhere.
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class NGUIColorSet : MonoBehaviour 
{
	public Color color;
	UIWidget widget;
	
	// Use this for initialization
	void Awake ()
	{
		widget = GetComponent<UIWidget>();
		if(widget == null) enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		widget.color = color;
	}
}
