// The other side of the in-process Photon server: a second player that the host or a test drives (Photon is absent; no Unity counterpart).
using System.Collections.Generic;
using UnityEngine;

internal static class PhotonRemote
{
	internal class Call
	{
		internal int viewID;
		internal string method;
		internal PhotonTargets target;
		internal object[] args;

		internal Call(int viewID, string method, PhotonTargets target, object[] args)
		{
			this.viewID = viewID;
			this.method = method;
			this.target = target;
			this.args = args;
		}
	}

	// When set, connecting fails with this cause (a full or unreachable server).
	internal static DisconnectCause? refuse;
	internal static PhotonPlayer player;
	// The RPCs this client sent that reach the other players, buffered ones included.
	internal static List<Call> sent = new List<Call>();
	// The last values each local view streamed to the other players, by view id.
	internal static Dictionary<int, object[]> streamed = new Dictionary<int, object[]>();

	// The second player opens a room of two and waits in it.
	internal static PhotonPlayer Host(string name, string roomName, bool visible)
	{
		if (PhotonNetwork.rooms.Exists(r => r.name == roomName))
		{
			Debug.LogError("A game with the specified id already exist: " + roomName);
			return null;
		}
		Room room = new Room(roomName, new RoomOptions { IsVisible = visible, MaxPlayers = 2 });
		PhotonNetwork.rooms.Add(room);
		player = new PhotonPlayer(room.nextActor++, name);
		room.players.Add(player);
		room.master = player;
		return player;
	}

	// The second player joins the room this client is in.
	internal static PhotonPlayer Join(string name)
	{
		Room room = PhotonNetwork.current;
		if (room == null || !room.open || !room.HasSpace)
		{
			Debug.LogError("The second player cannot join: " + (room == null ? "this client is in no room" : "the room is closed or full"));
			return null;
		}
		player = new PhotonPlayer(room.nextActor++, name);
		room.players.Add(player);
		PhotonNetwork.Send("OnPhotonPlayerConnected", player);
		return player;
	}

	// The second player's PhotonNetwork.Instantiate, as it arrives on this client.
	internal static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
	{
		if (!SharesRoom())
			return null;
		return PhotonNetwork.Spawn(player, prefabName, position, rotation);
	}

	// An RPC from the second player to the view with that id on this client.
	internal static void Rpc(int viewID, string method, params object[] args)
	{
		PhotonView view = SharesRoom() ? PhotonNetwork.Find(viewID) : null;
		if (view == null)
		{
			Debug.LogError("Received RPC \"" + method + "\" for view ID " + viewID + ". We have no such PhotonView!");
			return;
		}
		view.Execute(method, args);
	}

	// Values the second player streamed for its view, read by the observed scripts of that view here.
	internal static void Stream(int viewID, params object[] values)
	{
		PhotonView view = SharesRoom() ? PhotonNetwork.Find(viewID) : null;
		if (view == null)
		{
			Debug.LogError("Received OnSerialization for view ID " + viewID + ". We have no such PhotonView!");
			return;
		}
		view.Serialize(new PhotonStream(false, values));
	}

	// The second player leaves: its objects go, and the master's part passes to who stays.
	internal static void Leave()
	{
		Room room = player == null ? null : PhotonNetwork.rooms.Find(r => r.players.Contains(player));
		if (room != null)
		{
			room.players.Remove(player);
			if (room.players.Count == 0)
				PhotonNetwork.rooms.Remove(room);
			else if (room.master == player)
				room.master = room.players[0];
			if (room == PhotonNetwork.current)
			{
				foreach (KeyValuePair<PhotonPlayer, GameObject> pair in PhotonNetwork.instantiated.FindAll(p => p.Key == player))
				{
					Object.Destroy(pair.Value);
					PhotonNetwork.instantiated.Remove(pair);
				}
				PhotonNetwork.Send("OnPhotonPlayerDisconnected", player);
			}
		}
		player = null;
	}

	// This client's connection drops.
	internal static void LoseConnection(DisconnectCause cause)
	{
		if (PhotonNetwork.state == ConnectionState.Disconnected)
			return;
		PhotonNetwork.LeaveCurrent();
		PhotonNetwork.state = ConnectionState.Disconnected;
		PhotonNetwork.Send("OnConnectionFail", cause);
		PhotonNetwork.Send("OnDisconnectedFromPhoton", null);
	}

	private static bool SharesRoom()
	{
		if (player != null && PhotonNetwork.current != null && PhotonNetwork.current.players.Contains(player))
			return true;
		Debug.LogError("The second player is not in this client's room.");
		return false;
	}
}
