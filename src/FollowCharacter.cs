/*
 * Moves a follower toward the player along chosen world axes, and lets trigger areas give that
 * follower new settings. An object without a BoxCollider becomes the main follower and runs
 * FixedUpdate only between game start and stop. An object with one is an area: when the player
 * enters it, OnPlayerEnter and CopyValues copy the area's offset, axes, speed and defaults into
 * the main follower. Each step blends two pulls, first toward the player plus offset on the follow
 * axes, then toward a default point on the default axes.
 */
using UnityEngine;
using System.Collections;

public class FollowCharacter : MonoBehaviour, IGameState, IRespawn {

	/// <summary>
	/// Set only by a follower without a BoxCollider; the trigger areas use it to reach the follower
	/// they configure.
	/// </summary>
	static FollowCharacter mainInstance;

	/// <summary>
	/// Each axis value is 0 or 1 and works as a mask. For example, x=1, y=0, z=1 follows the player
	/// in X and Z and keeps the current Y.
	/// </summary>
	[Range (0, 1), Header ("Axis to follow player (World)")] public int x;
	[Range (0, 1)] public int y;
	[Range (0, 1)] public int z;
	[Header ("Offset relative to the player")] public Vector3 offset;
	
	[Header ("Static following axis (World)")] public Vector3 defaultAxis;
	[Header ("1st priority, uses the last stepped platform position + Offset From Platform")] public bool defaultPosFromLastPlatform;
	[Header ("2nd priority, follows the specified object")] public Transform defaultTransform;
	[Header ("3rd priority (World)")] public Vector3 defaultPos;
	public float followSpeed = 0;
	[Header("Used when changing speeds, so it doesnt change instantly")] public bool lerpSpeeds;

	Vector3 followAxis;
	Vector3 inverseFollowAxis;
	Vector3 move;
	public Vector3 offsetFromPlatform = new Vector3(0, 5, 22);
	Vector3 inverseDefaultAxis;
	Transform _player;
	float newSpeed;
	public bool gizmos = true;
	Transform lastPlatform;
	BoxCollider col;

	FollowCharacter currentArea;
	System.Collections.Generic.List<FollowCharacter> nextArea = new System.Collections.Generic.List<FollowCharacter>();

	Transform player {
		get {
			if (_player == null)
				_player = PlayerDot.instance.transform;
			return _player;
		}
	}

	Vector3 position {
		get { return transform.position; }
		set { transform.position = value; }
	}

	Quaternion rotation {
		get { return transform.rotation; }
		set { transform.rotation = value; }
	}

	Quaternion nextRotation {
		get {
			Platform lastPlatform = PlayerDot.instance.platform;
			return Quaternion.LookRotation (lastPlatform ? lastPlatform.transform.forward : transform.forward, Vector3.up);
		}
	}

	Vector3 relativeOffset {
		get { return transform.TransformDirection (offset); }
	}

	/// <summary>
	/// Every instance joins the respawn list, but an instance with a BoxCollider returns early, so
	/// only a collider-less one listens to game state and becomes mainInstance.
	/// </summary>
	void Awake() {
		Respawn.AddToRespawnList (this);
		enabled = false;
		if (col = GetComponent<BoxCollider> ())
			return;
		GameState.AddListener (this);
		mainInstance = this;
	}

	/// <summary>
	/// Snaps to the player at once on the follow axes. Setting newSpeed equal to followSpeed keeps
	/// the speed blend in FixedUpdate from changing anything until CopyValues sets a new target.
	/// </summary>
	void Start () {
		UpdateFollowAxis ();
		position = Vector3.Scale (followAxis, player.position + relativeOffset) + Vector3.Scale (inverseFollowAxis, position);
		newSpeed = followSpeed;
	}

	/// <summary>
	/// The static is cleared only if it still points to this object, so destroying an area leaves
	/// the main follower registered.
	/// </summary>
	void OnDestroy () {
		if (mainInstance && mainInstance.Equals (this))
			mainInstance = null;
		Respawn.RemoveFromRespawnList (this);
	}

	/// <summary>
	/// followSpeed moves toward newSpeed by a deltaTime fraction each step, which is how lerpSpeeds
	/// eases speed changes. The default point is the last platform plus offsetFromPlatform if that
	/// is enabled and known, otherwise defaultTransform, otherwise defaultPos.
	/// </summary>
	void FixedUpdate () {
		followSpeed = Mathf.Lerp (followSpeed, newSpeed, Time.deltaTime);
		Vector3 move = Vector3.Scale (followAxis, player.position - position + relativeOffset);
		position = Vector3.Lerp (position, position + move, followSpeed * Time.deltaTime);
		Vector3 defPos = Vector3.zero;
		if (defaultPosFromLastPlatform && lastPlatform) {
			defPos = lastPlatform.position + offsetFromPlatform;
		} else {
			defPos = defaultTransform ? defaultTransform.position : defaultPos;
		}
		position = Vector3.Lerp (position, Vector3.Scale (defaultAxis, defPos) + Vector3.Scale (inverseDefaultAxis, position), followSpeed * Time.deltaTime);
	}

	void UpdateFollowAxis () {
		followAxis.x = x;
		followAxis.y = y;
		followAxis.z = z;

		inverseFollowAxis = GetInvertedAxis (followAxis);
		inverseDefaultAxis = GetInvertedAxis (defaultAxis);
	}

	/// <summary>
	/// Returns 1 minus each component, so mask (1,0,1) becomes (0,1,0). Scale(mask, target) plus
	/// Scale(inverse, position) takes the masked axes from the target and keeps the rest.
	/// </summary>
	Vector3 GetInvertedAxis (Vector3 axis) {
		return axis * -1 + Vector3.one;
	}

	/// <summary>
	/// The main camera is repositioned, running or stopped (a death stops it); a disabled trigger
	/// area is reactivated and fires its enter handler at once if the player is already inside it,
	/// since no new trigger event would come.
	/// </summary>
	public void OnRespawn () {
		if (enabled || !col)
			StartCoroutine (PositionNextFrame ());
		else {
			gameObject.SetActive (true);
			if (gameObject.activeInHierarchy) {
				if (col.bounds.Intersects (PlayerDot.instance.capsule.bounds))
					OnTriggerEnter (PlayerDot.instance.capsule);
			}
		}
	}

	/// <summary>
	/// Waits two ends of frame, then places the follower as FixedUpdate would but with no blending:
	/// first on the player plus offset, then on the default point along the default axes.
	/// </summary>
	IEnumerator PositionNextFrame () {
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		position = Vector3.Scale (followAxis, player.position + relativeOffset) + Vector3.Scale (inverseFollowAxis, position);
		Vector3 defPos = Vector3.zero;
		if (defaultPosFromLastPlatform && lastPlatform) {
			defPos = lastPlatform.position + offsetFromPlatform;
		} else {
			defPos = defaultTransform ? defaultTransform.position : defaultPos;
		}
		position = Vector3.Scale (defaultAxis, defPos) + Vector3.Scale (inverseDefaultAxis, position);
	}

	void OnTriggerEnter (Collider c) {
		// Only the player's layer counts. The area hands over its values and is then
		// deactivated, so each one applies only once per respawn.
		if (c.gameObject.layer == Layers.Player) {
			mainInstance.OnPlayerEnter (this);
			gameObject.SetActive (false);
			mainInstance.OnPlayerExit (this);
		}
	}

	void OnTriggerExit (Collider c) {
		if (c.gameObject.layer == Layers.Player)
			mainInstance.OnPlayerExit (this);
	}

	/// <summary>
	/// The first area entered while no area is current is copied at once. Later distinct areas wait
	/// in nextArea in entry order, without duplicates.
	/// </summary>
	void OnPlayerEnter (FollowCharacter fc) {
		if (fc.Equals (currentArea))
			return;
		if (!currentArea) {
			CopyValues (fc);
			currentArea = fc;
		} else if (fc != currentArea && !nextArea.Contains (fc)) {
			nextArea.Add(fc);
		}
	}

	/// <summary>
	/// Leaving the current area promotes the oldest waiting area and copies its values; with none
	/// waiting, nothing is current. Leaving a waiting area only removes it from the queue.
	/// </summary>
	void OnPlayerExit (FollowCharacter fc) {
		if (fc.Equals (currentArea)) {
			if (nextArea.Count > 0) {
				currentArea = nextArea [0];
				CopyValues (currentArea);
				nextArea.RemoveAt (0);
			} else {
				currentArea = null;
			}
		} else {
			nextArea.Remove (fc);
		}
	}

	/// <summary>
	/// With lerpSpeeds on, followSpeed keeps its value and only the target newSpeed changes.
	/// lastPlatform is taken from the player's platform at the moment of copying, and the masks are
	/// rebuilt after the new values are set.
	/// </summary>
	public void CopyValues (FollowCharacter fc) {
		offset = fc.offset;
		x = fc.x;
		y = fc.y;
		z = fc.z;
		if (!lerpSpeeds)
			followSpeed = fc.followSpeed;
		newSpeed = fc.followSpeed;
		defaultPos = fc.defaultPos;
		defaultTransform = fc.defaultTransform;
		defaultAxis = fc.defaultAxis;
		inverseDefaultAxis = GetInvertedAxis (defaultAxis);
		lastPlatform = PlayerDot.instance.platform ? PlayerDot.instance.platform.transform : null;

		UpdateFollowAxis ();
	}

	/// <summary>
	/// Stops following and puts the main follower 32 units forward and 1 unit up from the given
	/// point, so (10,0,0) gives (10,1,32).
	/// </summary>
	public static void MyPlayerDied (Vector3 pos) {
		mainInstance.enabled = false;
		mainInstance.transform.position = pos + Vector3.forward * 32 + Vector3.up;
	}

	void OnDrawGizmos () {
		BoxCollider col = GetComponent<BoxCollider> ();
		if (!gizmos || !col)
			return;
		Color c = Color.red;
		c.a = 0.5f;
		Gizmos.color = c;
		Gizmos.matrix = Matrix4x4.TRS (transform.position, transform.rotation, transform.lossyScale);
		Gizmos.DrawCube (Vector3.zero + col.center, col.size);
	}

	public void OnGameStart () {
		enabled = true;
	}

	public void OnGameStop () {
		enabled = false;
	}

	public void OnGamePause () {}
	public void OnGameResume () {}
}
