// Stand-in for PUN's PhotonNetwork: the game server inside the process, with its rooms in memory (Photon is absent).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
	private const float SendInterval = 0.1f;

	internal static ConnectionState state;
	internal static PhotonPlayer player = new PhotonPlayer(-1, "");
	internal static List<Room> rooms = new List<Room>();
	internal static Room current;
	internal static List<KeyValuePair<PhotonPlayer, GameObject>> instantiated = new List<KeyValuePair<PhotonPlayer, GameObject>>();
	private static List<Action> pending = new List<Action>();
	private static PhotonHandler handler;
	private static float nextSend;

	public static bool connected
	{
		get { return state == ConnectionState.Connected; }
	}

	public static bool isMasterClient
	{
		get { return current != null && current.master == player; }
	}

	public static PhotonPlayer[] playerList
	{
		get { return current == null ? new PhotonPlayer[0] : current.players.ToArray(); }
	}

	public static Room room
	{
		get { return current; }
	}

	/// <summary>
	/// No server is contacted and gameVersion is ignored: the answer comes on the next Service pass
	/// and fails only when PhotonRemote.refuse is set. Success always sends OnJoinedLobby as well.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != ConnectionState.Disconnected)
		{
			Debug.LogError("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		state = ConnectionState.Connecting;
		Later(() =>
		{
			if (state != ConnectionState.Connecting)
				return;
			if (PhotonRemote.refuse.HasValue)
			{
				state = ConnectionState.Disconnected;
				Send("OnFailedToConnectToPhoton", PhotonRemote.refuse.Value);
				Send("OnDisconnectedFromPhoton", null);
				return;
			}
			state = ConnectionState.Connected;
			Send("OnConnectedToPhoton", null);
			Send("OnJoinedLobby", null);
		});
		return true;
	}

	public static void Disconnect()
	{
		if (state == ConnectionState.Disconnected)
			return;
		LeaveCurrent();
		state = ConnectionState.Disconnected;
		Later(() => Send("OnDisconnectedFromPhoton", null));
	}

	/// <summary>
	/// The lobby argument is ignored; all rooms live in one in-memory list.
	/// </summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return RoomOperation(JoinType.CreateRoom, roomName, roomOptions);
	}

	public static bool JoinRoom(string roomName)
	{
		return RoomOperation(JoinType.JoinRoom, roomName, null);
	}

	public static bool JoinRandomRoom()
	{
		return RoomOperation(JoinType.JoinRandomRoom, null, null);
	}

	// The server answers a room operation on a later frame, as the real one answers over the network.
	private static bool RoomOperation(JoinType type, string roomName, RoomOptions options)
	{
		if (state != ConnectionState.Connected || current != null)
		{
			Debug.LogError(type + " failed. Client is not on Master Server or is not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		Later(() =>
		{
			if (state != ConnectionState.Connected || current != null)
				return;
			Room found = type == JoinType.JoinRandomRoom ? rooms.Find(r => r.visible && r.open && r.HasSpace) : rooms.Find(r => r.name == roomName);
			if (type == JoinType.CreateRoom)
			{
				if (found != null)
				{
					Send("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
					return;
				}
				found = new Room(roomName, options ?? new RoomOptions());
				rooms.Add(found);
				Enter(found);
				Send("OnCreatedRoom", null);
				Send("OnJoinedRoom", null);
				return;
			}
			if (found == null || !found.open || !found.HasSpace)
			{
				if (type == JoinType.JoinRandomRoom)
					Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
				else if (found == null)
					Send("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" });
				else
					Send("OnPhotonJoinRoomFailed", new object[] { found.open ? (short)32765 : (short)32764, found.open ? "Game full" : "Game closed" });
				return;
			}
			Enter(found);
			Send("OnJoinedRoom", null);
		});
		return true;
	}

	private static void Enter(Room r)
	{
		player.ID = r.nextActor++;
		r.players.Add(player);
		if (r.master == null)
			r.master = player;
		current = r;
	}

	// Leaving a room destroys the objects instantiated in it on this client, as PUN cleans up.
	internal static void LeaveCurrent()
	{
		if (current == null)
			return;
		foreach (KeyValuePair<PhotonPlayer, GameObject> pair in instantiated)
			UnityEngine.Object.Destroy(pair.Value);
		instantiated.Clear();
		current.players.Remove(player);
		if (current.players.Count == 0)
			rooms.Remove(current);
		else if (current.master == player)
			current.master = current.players[0];
		current = null;
		player.ID = -1;
		player.lastViewId = 0;
	}

	/// <summary>
	/// The group argument is ignored here.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		if (current == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + state);
			return null;
		}
		return Spawn(player, prefabName, position, rotation);
	}

	// The views get their owner and ids on the prefab before the copy is made, so the copy's Awake sees them.
	internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		int[] saved = new int[views.Length * 2];
		for (int i = 0; i < views.Length; i++)
		{
			saved[2 * i] = views[i].viewID;
			saved[2 * i + 1] = views[i].ownerId;
			views[i].ownerId = owner.ID;
			views[i].viewID = owner.ID * 1000 + ++owner.lastViewId;
		}
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		for (int i = 0; i < views.Length; i++)
		{
			views[i].viewID = saved[2 * i];
			views[i].ownerId = saved[2 * i + 1];
		}
		instantiated.Add(new KeyValuePair<PhotonPlayer, GameObject>(owner, go));
		return go;
	}

	/// <summary>
	/// No message leaves the process. Calls meant for other players are only recorded in
	/// PhotonRemote.sent. The local call runs at once, even for AllBufferedViaServer, which PUN
	/// runs only when the server echoes it back.
	/// </summary>
	internal static void Rpc(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (current == null)
		{
			Debug.LogError("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}
		bool toMaster = target == PhotonTargets.MasterClient;
		bool buffered = target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer;
		if ((!toMaster || !isMasterClient) && (buffered || current.players.Count > 1))
			PhotonRemote.sent.Add(new PhotonRemote.Call(view.viewID, methodName, target, parameters));
		if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered && (!toMaster || isMasterClient))
			view.Execute(methodName, parameters);
	}

	internal static PhotonView Find(int viewID)
	{
		foreach (PhotonView view in Views())
			if (view.viewID == viewID)
				return view;
		return null;
	}

	private static IEnumerable<PhotonView> Views()
	{
		foreach (GameObject go in Engine.LiveObjects())
			foreach (PhotonView view in go.GetComponents<PhotonView>())
				yield return view;
	}

	// Photon sends its callbacks by name to every script of every active object.
	internal static void Send(string message, object arg)
	{
		foreach (GameObject go in Engine.LiveObjects())
			Messages.Send(go, message, arg);
	}

	private static void Later(Action action)
	{
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		pending.Add(action);
	}

	// Once a frame: the answers that arrived, then, at the send rate, the local views' streams to the other players.
	internal static void Service()
	{
		Action[] now = pending.ToArray();
		pending.Clear();
		foreach (Action action in now)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
		if (current == null || current.players.Count < 2 || Time.realtimeSinceStartup < nextSend)
			return;
		nextSend = Time.realtimeSinceStartup + SendInterval;
		foreach (PhotonView view in Views())
		{
			if (!view.isMine || view.synchronization == ViewSynchronization.Off || !view.gameObject.activeInHierarchy)
				continue;
			PhotonStream stream = new PhotonStream(true, null);
			view.Serialize(stream);
			// The stream goes nowhere either; each view's latest values overwrite its entry in
			// PhotonRemote.streamed.
			PhotonRemote.streamed[view.viewID] = stream.ToArray();
		}
	}
}

internal sealed class PhotonHandler : MonoBehaviour
{
	private void Update()
	{
		PhotonNetwork.Service();
	}
}
