/*
 * Rigidbody sync choices, plus the callback interface for Photon view serialization.
 */
using UnityEngine;

public enum OnSerializeRigidBody
{
	OnlyVelocity,
	OnlyAngularVelocity,
	All
}

public interface IPunObservable
{
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
