// Stand-in for NGUI's UICenterOnClick: a tap moves the scrolled content (the parent) so this object sits at the centre of the view (the grandparent) (NGUI is absent).
using UnityEngine;

public class UICenterOnClick : MonoBehaviour
{
	public void OnClick()
	{
		Transform content = transform.parent;
		if (content == null || content.parent == null)
			return;
		Vector3 offset = content.parent.position - transform.position;
		offset.z = 0f;
		content.position += offset;
	}
}
