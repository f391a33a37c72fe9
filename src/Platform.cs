/*
 * Treats a platform as a screen-space line from its LineOrigin child to its LineEnd child and
 * keeps a static registry of enabled platforms per level part. OnEnable and OnDisable maintain
 * that registry, and GetPlatformPlane searches it for the closest platform that a screen segment
 * crosses. Init dresses the platform with a pooled graphic chosen for its type and turned toward
 * the camera; Save hands that graphic back to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class Platform : MonoBehaviour {
	public enum PlatformType{
		Basic, BasicDown, BasicUp, Trampoline, Slide, 
		Hanging, Collapsable, Falling, Floating
	};
	
	public enum PlatformGraphicType{
		Outside = 0, Inside = 2
	}
	
	public enum PlatformLayer{
		Inside = 9, Outside = 14
	}
	
	static Dictionary<int, List<Platform>> platformLists;
	
	public int[] levelPart = new int[1];
	public Transform leftPoint{
		get{
			Vector2 pos0 = Camera.main.WorldToScreenPoint(lineOrigin.position);
			Vector2 pos1 = Camera.main.WorldToScreenPoint(lineEnd.position);
			// On equal screen x, leftPoint gives lineOrigin and rightPoint gives lineEnd, so the
			// two never coincide.
			return pos0.x <= pos1.x ? lineOrigin : lineEnd;
		}
	}
	public Transform rightPoint{
		get{
			Vector2 pos0 = Camera.main.WorldToScreenPoint(lineOrigin.position);
			Vector2 pos1 = Camera.main.WorldToScreenPoint(lineEnd.position);
			return pos0.x > pos1.x ? lineOrigin : lineEnd;
		}
	}
	
	bool _activated = true;
	
	Transform[] planePoints;
	public bool activated{
		get{
			// Clearing the flag hides the platform from searches, and so does deactivating the
			// object or disabling the component.
			return _activated && gameObject.activeInHierarchy && enabled;
		}
		set{
			_activated = value;
		}
	}
	public bool disableCollider = true;
	[HideInInspector]
	public Collider col;
	public Transform lineOrigin;
	public Transform lineEnd;
	public Vector3 originPoint2D{
		get{
			return WorldToScreen(lineOrigin.position);
		}
	}
	public Vector3 endPoint2D{
		get{
			return WorldToScreen(lineEnd.position);
		}
	}
	public bool useTransformRight;
	public bool useOnlyRight;
	public PlatformGraphicType graphicType;
	public PlatformType platformType;
	
	GameObject instancedGraphics;
	Transform movilePart;
	Transform holder;

	public Vector3 WorldToScreen(Vector3 pos3D){
		Vector3 v = Camera.main.WorldToScreenPoint(pos3D);
		// A point behind the camera has negative z; negating the whole vector makes z positive and
		// mirrors x and y.
		v *= v.z < 0 ? -1 : 1;
		return v;
	}
	
	public bool useCameraRight;
	/// <summary>
	/// Ignores both arguments; flattening onto the XZ plane leaves a zero vector if the chosen
	/// right axis points straight up or down.
	/// </summary>
	public virtual Vector3 GetRightVector(Vector3 pos3d, float direction){
		Vector3 forward = Vector3.zero;

		if(useCameraRight){
			forward = Camera.main.transform.parent.right;
		}else{
			forward = transform.right;
		}
		
		forward.y = 0;
		return forward.normalized;
	}
	
	public static float GetPlaneY(Vector2 pos, Vector2 p1, Vector2 p2){
		float x = pos.x;
		float dx = p2.x - p1.x;
		// A vertical segment returns pos.y, and an x outside the segment returns float.MinValue.
		// Between the ends, y is interpolated: p1 (0,0), p2 (10,5) and x 4 give 2.
		if(dx == 0){
			return pos.y;
		}
		
		if((x >= p1.x && x <= p2.x) || (x <= p1.x && x >= p2.x)){
			return (x - p1.x) / (dx) * (p2.y - p1.y) + p1.y;
		}else{
			return float.MinValue;
		}
	}
	
	public static Platform GetPlatformPlane(Vector3 screenFrom, Vector3 screenTo, out Vector2 hit){
		hit = Vector2.zero;
		if(platformLists == null)return null;
		Vector2 r = screenTo - screenFrom;
		Platform nearest = null;
		// t measures the hit along the query segment and u along the platform's. Starting nearestT
		// at 1 and lowering it on each hit keeps the closest crossing within the query. For
		// example, (0,0) to (10,0) against (5,-1)-(5,1) gives cross 20, t 0.5, u 0.5 and hit
		// (5,0). Parallel lines are skipped before dividing.
		float nearestT = 1;
		foreach(List<Platform> list in platformLists.Values){
			foreach(Platform p in list){
				if(!p.activated)continue;
				Vector2 q = p.originPoint2D;
				Vector2 s = (Vector2)p.endPoint2D - q;
				Vector2 d = q - (Vector2)screenFrom;
				float cross = r.x * s.y - r.y * s.x;
				if(cross == 0)continue;
				float t = (d.x * s.y - d.y * s.x) / cross;
				float u = (d.x * r.y - d.y * r.x) / cross;
				if(t >= 0 && t <= nearestT && u >= 0 && u <= 1){
					hit = (Vector2)screenFrom + r * t;
					nearest = p;
					nearestT = t;
				}
			}
		}
		return nearest;
	}
	
	void OnEnable(){
		if(platformLists == null)
			platformLists = new Dictionary<int, List<Platform>>();
		foreach(int part in levelPart){
			if(!platformLists.ContainsKey(part))
				platformLists[part] = new List<Platform>();
			platformLists[part].Add(this);
		}
	}
	
	void OnDisable(){
		foreach(int part in levelPart)
			platformLists[part].Remove(this);
	}
	
	void Awake(){
		lineOrigin = transform.Find("LineOrigin");
		lineEnd = transform.Find("LineEnd");
		if(transform.Find("Point0") != null){
			planePoints = new Transform[4];
			for(int i=0;i < planePoints.Length;i++){
				planePoints[i] = transform.FindChild("Point"+i);
			}
		}
		col = GetComponent<Collider>();
	}

	public AudioMaterial soundSet;
	
	public void Init(VariationController variation, int layerMask){
		GameObject part = variation.GetRandomPlatform((int)platformType).gameObject;
		GameObject graphic = instancedGraphics = LevelGenerator.pool.GetObject(part);
		
		// The holder is created once and reused by later Init calls; it is detached and reset so
		// the graphic is placed without the platform's scale or rotation.
		holder = holder ?? new GameObject("Graphic Holer").transform;
		holder.SetParent(null);
		holder.localScale = Vector3.one;
		holder.rotation = Quaternion.identity;
		graphic.GetComponent<GraphicModule>().Init(variation, layerMask);
		graphic.transform.SetParent(holder);
		graphic.transform.localPosition = Vector3.zero;
		
		Vector3 scale = graphic.transform.localScale;
		// A yaw above 180 degrees mirrors the graphic on x.
		if(transform.localEulerAngles.y > 180){
			scale.x = -scale.x;
		}
		graphic.transform.localScale = scale;

		holder.rotation = Quaternion.LookRotation(Camera.main.transform.parent.forward, transform.up);
		holder.SetParent(transform);
		holder.localPosition = Vector3.zero;

		MovibleModulePart mmp = graphic.GetComponent<MovibleModulePart>();
		if(mmp != null){
			// With a movable module, the graphic itself leaves the platform and only its
			// reparentable piece follows the holder.
			graphic.transform.SetParent(RuntimeObjectHolder.instance);
			movilePart = mmp.reparentable;
			movilePart.SetParent(holder);
		}

		PlatformSoundSet pss = graphic.GetComponent<PlatformSoundSet>();
		if(pss){
			soundSet = pss.SoundSet;
		}
	}
	
	public void Save(){
		// The movable piece goes back into its graphic before pooling, so the pooled object is
		// whole again.
		if(movilePart != null){
			movilePart.SetParent(instancedGraphics.transform);
			movilePart.localPosition = Vector3.zero;
			movilePart.localRotation = Quaternion.identity;
			movilePart = null;
		}
		instancedGraphics.transform.parent = RuntimeObjectHolder.instance;
		instancedGraphics.transform.localScale = Vector3.one;
		instancedGraphics.transform.localRotation = Quaternion.identity;
		LevelGenerator.pool.SaveObject(instancedGraphics);
	}

	public void SetActive(bool activate){
		activated = activate;
	}
	
	void OnDrawGizmos(){
		// Looked up again so the line still draws when Awake has not run, as in the editor.
		lineOrigin = transform.Find("LineOrigin");
		lineEnd = transform.Find("LineEnd");
		if(lineOrigin == null || lineEnd == null)return;
		
		// Red marks an active platform, green an inactive one and blue the one the player is on.
		Gizmos.color = activated ? Color.red : Color.green;

		if(PlayerDot.instance != null && Equals(PlayerDot.instance.platform))
			Gizmos.color = Color.blue;

		Gizmos.DrawLine(lineOrigin.position, lineEnd.position);
		
		if(planePoints != null){
			for(int i=0;i < planePoints.Length;i+=2)
				Gizmos.DrawLine(planePoints[i].position, planePoints[i+1].position);
		}
	}
}
