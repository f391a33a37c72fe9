/*
 * Keeps a networked player in sync over Photon. The owning client writes position, velocity,
 * rotation and score each serialization tick, while remote copies read them, predict a target
 * position and ease toward it every frame.
 */
using UnityEngine;

public class NetworkCharacter : Photon.MonoBehaviour
{
	private Vector3 syncEndPosition = Vector3.zero;
	private Quaternion syncEndRotation = Quaternion.identity;
	public float lerpSpeed = 5;

	private float lastSynchronizationTime = 0f;
	private float syncDelay = 0f;
	private Rigidbody rig;
	private float syncScore;

	private void Awake()
	{
		rig = GetComponent<Rigidbody>();
	}

	// Use this for initialization
	void Start () 
	{
		syncEndPosition = transform.position;
		syncEndRotation = transform.rotation;
	}

	void Update()
	{
		// Only remote copies are moved here; the owner's own transform is left alone.
		if (!photonView.isMine)
		{
			// With lerpSpeed 5 at 60 frames per second, each frame covers about 0.083 of the
			// remaining gap.
			float mLerp = Time.deltaTime * lerpSpeed;
			transform.position = Vector3.Lerp(transform.position, syncEndPosition, mLerp);
			transform.rotation = Quaternion.Lerp (transform.rotation, syncEndRotation, mLerp);
			PlayerScore.OtherPlayerScore = Mathf.Lerp(PlayerScore.OtherPlayerScore, syncScore, Time.deltaTime * lerpSpeed); 
		}
	}
	
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			// The reads below must keep this exact order: position, velocity, rotation, score.
			stream.SendNext(transform.position);
			stream.SendNext (rig.velocity);
			stream.SendNext(transform.rotation);
			stream.SendNext(PlayerScore.Score);
		} 
		else
		{
			Vector3 pos = (Vector3)stream.ReceiveNext();
			Vector3 velocity = (Vector3)stream.ReceiveNext();
			syncEndRotation = (Quaternion)stream.ReceiveNext();
			// Unboxing with this cast requires the sent score to be a float.
			syncScore = (float)stream.ReceiveNext();

			syncDelay = Time.time - lastSynchronizationTime;
			lastSynchronizationTime = Time.time;
			// Extrapolates by the time between packets: position (0,0,0), velocity (2,0,0) and a
			// 0.1 s gap give the target (0.2,0,0).
			syncEndPosition = pos  + velocity * syncDelay ;
		}
	}
}
