using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class CameraFrustumGizmo : MonoBehaviour
{
	public Camera cam;

 

	public virtual void OnDrawGizmos()
	{
		if(!cam) cam=GetComponent<Camera>();
		Gizmos.matrix = this.transform.localToWorldMatrix;
		
		Gizmos.DrawFrustum(Vector3.zero,cam.fieldOfView, cam.nearClipPlane,cam.farClipPlane, cam.aspect);
	}
}
