// Stand-in for PUN's Photon.MonoBehaviour and Photon.PunBehaviour: scripts with a photonView and the callbacks Photon sends by name (Photon is absent).
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		private PhotonView pvCache;

		public PhotonView photonView
		{
			get
			{
				if (pvCache == null)
					pvCache = GetComponent<PhotonView>();
				return pvCache;
			}
		}
	}

	public class PunBehaviour : MonoBehaviour
	{
		public virtual void OnJoinedLobby()
		{
		}

		public virtual void OnDisconnectedFromPhoton()
		{
		}

		public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
		{
		}

		public virtual void OnConnectionFail(DisconnectCause cause)
		{
		}

		public virtual void OnCreatedRoom()
		{
		}

		public virtual void OnJoinedRoom()
		{
		}

		public virtual void OnLeftRoom()
		{
		}

		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
		}

		public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg)
		{
		}

		public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg)
		{
		}
	}
}
