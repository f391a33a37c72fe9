/*
 * Runs Photon matchmaking for three modes: quick match, inviting a Facebook friend, and accepting
 * a friend's request. Each public entry sets its mode flag and calls Connect; once the lobby is
 * joined, ConnectionReady acts on whichever flag is set. When the master client sees two players,
 * it sends a buffered Ready RPC with a random seed and closes the room. The class also builds
 * pooled lobby buttons from the lists FacebookManager hands it, and OnDisconnectedFromPhoton
 * resets all mode flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkManager : Photon.PunBehaviour, IMultiplayerNotification
{
	private const string GAME_VERSION = "v1.1.13";
	public Vector3 startPos;
	public Vector3 startRot;
	public bool connectOnStart = false;
	private string roomName = string.Empty;
	private FacebookManager fb;
	private bool connecting = false;
	public static bool connected = false;
	private bool quickMatch = false;
	private bool inviteFriend = false;
	private string friendID = null;
	private bool acceptRequest = false;
	private bool createdRoom = false;
	public string playerResource = "NetworkPlayerPrefab";
	private bool gameStarted = false;

	public UIWidget containerRequests;
	public UIWidget containerFriends;
	public Transform requestsParent, friendsParent, startPosRequests, startPosFriends;
	public float distanceBetweenButtons = 135f;

	public GameObject lobby;
	

	private List<RequestButton> requestButtons;
	private List<RequestButton> friendButtons;
	private GameObject requestButtonPrefab;
	private GameObject friendButtonPrefab;

	public AudioSource countdown;

	void Awake()
	{
		// Static fields outlive scene loads, so the flag is reset whenever this object wakes.
		connected = false;
		fb = gameObject.GetComponent<FacebookManager>();
		AnalyticsManager.OnEnterMultiplayer();
	}
	
	private void Connect()
	{
		// Stops a second connection attempt while one is pending or already active.
		if (connected || connecting) {
			return;
		}
		connecting = true;
		PhotonNetwork.ConnectUsingSettings(GAME_VERSION);
		NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.Connecting, NotificationMenu.NotificationAction.Cancel, this);
	}


	public override void OnJoinedLobby()
	{
		// A lobby join that comes after a cancel, when neither flag is set, is dropped by
		// disconnecting.
		if (!connecting && !connected)
		{
			Disconnect();
			return;
		}

		connecting = false;
		connected = true;
		ConnectionReady();
	}

	void ConnectionReady()
	{
		// If more than one flag is set, quick match wins over inviting, and inviting wins over
		// accepting.
		if (quickMatch) JoinQuickMatch();
		else if (inviteFriend) CreateRoomWithFriend();
		else if (acceptRequest) JoinRoomWithFriend();
	}

	public override void OnDisconnectedFromPhoton()
	{
		connected = false;
		connecting = false;
		createdRoom = false;
		quickMatch = false;
		inviteFriend = false;
		acceptRequest = false;
		gameStarted = false;
		// Clears the opponent shared with FacebookManager, so later matches start with no friend
		// selected.
		FacebookManager.friend = null;
	}
	
	public override void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		print("OnFailedToConnectToPhoton " + cause);
		switch(cause)
		{
		// A full server gets its own message; every other cause shows a generic error.
		case DisconnectCause.MaxCcuReached:
			NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.ServerIsFull, NotificationMenu.NotificationAction.Accept);
			break;
		default:
			NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.Error, NotificationMenu.NotificationAction.Accept);
			break;
		}
	}

	public override void OnConnectionFail(DisconnectCause cause) 
	{
		print("OnFailedToConnectToPhoton " + cause);
		// Stays silent once a match has started.
		if (!gameStarted) NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.Error, NotificationMenu.NotificationAction.Accept);
	}
	
	public void Disconnect()
	{
		// When already offline, Photon would not send its disconnect callback, so the reset is run
		// directly.
		if (PhotonNetwork.connected) PhotonNetwork.Disconnect();
		else OnDisconnectedFromPhoton();
	}
	

	public void QuickMatch()
	{
		quickMatch = true;
		Connect();
	}
	
	void JoinQuickMatch()
	{
		if (quickMatch) PhotonNetwork.JoinRandomRoom();
	}
	
	/// <summary>
	/// A failed random join creates a visible two-player room for other quick-match players to
	/// find. Random.Range with int bounds excludes the maximum, so the suffix runs from 0 to 999.
	/// </summary>
	void OnPhotonRandomJoinFailed() 
	{
		RoomOptions roomOptions = new RoomOptions() {IsVisible = true, MaxPlayers = 2 };
		PhotonNetwork.CreateRoom("QG_" + Utiles.GetSystemTime() + "_" + Random.Range(0,1000), roomOptions, TypedLobby.Default);
	}
	

	public void InviteFriend(string fID, FacebookManager.Friend friend)
	{
		inviteFriend = true;
		friendID = fID;
		FacebookManager.friend = friend;
		Connect();
	}	

	void CreateRoomWithFriend()
	{
		if (inviteFriend) 
		{
			// The room is invisible so random joins can't pick it; only the friend who gets
			// roomName in the invite can join.
			RoomOptions roomOptions = new RoomOptions() {IsVisible = false, MaxPlayers = 2 };
			roomName = SystemInfo.deviceUniqueIdentifier + "_" + Utiles.GetSystemTime();
			PhotonNetwork.CreateRoom(roomName, roomOptions, TypedLobby.Default);
		}
	}
	
	
	public void AcceptRequest(string room, FacebookManager.Friend friend)
	{
		roomName = room;
		acceptRequest = true;
		FacebookManager.friend = friend;
		Connect();
	}

	void JoinRoomWithFriend()
	{
		if (acceptRequest)
		{
			PhotonNetwork.JoinRoom(roomName);
			// Deletes the friend's request right after the join is asked for, so it drops out of
			// the lobby list.
			RemoveRequest (FacebookManager.friend);
		}
	}


	public override void OnCreatedRoom()
	{
		createdRoom = true;
	}


	public override void OnJoinedRoom()
	{
		PhotonNetwork.Instantiate(playerResource, startPos, Quaternion.Euler(startRot), 0);
		if (quickMatch) NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.WaitingQuick, NotificationMenu.NotificationAction.Cancel, this);
		else if (inviteFriend) {
			// The invite is sent only after the room exists, because it carries roomName to the
			// friend.
			fb.InviteToRoom(roomName, friendID);
			NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.WaitingCustom, NotificationMenu.NotificationAction.Cancel, this);
			AnalyticsManager.OnInviteMultiplayer();
		}
	}


	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		// Only the master acts, and only once two players are in the room.
		if (PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length == 2)
		{
			gameStarted = true;
			// The buffered RPC runs on both clients, so both get the same seed.
			photonView.RPC("Ready", PhotonTargets.AllBufferedViaServer, Random.Range(int.MinValue, int.MaxValue));
			AnalyticsManager.OnStartMultiplayer();
			// Closing and hiding the room keeps any third player out.
			PhotonNetwork.room.open = false;
			PhotonNetwork.room.visible = false;
		}
	}

	public override void OnLeftRoom()
	{
	}

	public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
	{
		// The first element holds the error code and the second holds the message.
		print("OnPhotonJoinRoomFailed " + codeAndMsg[0] + "; " + codeAndMsg[1]);
		NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.Error, NotificationMenu.NotificationAction.Accept);
		Disconnect();
	}

	public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		// Only request joins are handled here; a failed random join goes to
		// OnPhotonRandomJoinFailed instead.
		if (acceptRequest) {
			print("OnPhotonJoinRoomFailed; " + codeAndMsg[1]);
			NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.Error, NotificationMenu.NotificationAction.Accept);
			Disconnect();
		}
	}

	public void AvaliableRooms(List<FacebookManager.Request> requests)
	{

		// Loads the prefab and creates the list on the first call only.
		if (requestButtonPrefab == null) 
		{
			requestButtonPrefab = Resources.Load("RequestButton") as GameObject;
			requestButtons = new List<RequestButton>();
		}

		// Returns the previous buttons to the pool before the list is rebuilt.
		foreach (RequestButton rb in requestButtons) LevelGenerator.pool.SaveObject(rb.gameObject);
		requestButtons.Clear();

		for (int i = 0; i < requests.Count; i++)
		{
			RequestButton button = LevelGenerator.pool.GetObject(requestButtonPrefab).GetComponent<RequestButton> ();
			button.transform.parent = requestsParent;
			// Stacks the buttons downward: with a spacing of 135, button 2 sits 270 units below
			// the start position.
			button.transform.localPosition = startPosRequests.localPosition - Vector3.up * (distanceBetweenButtons * (i));
			button.transform.localScale = Vector3.one;
			button.SetUp(this, requests[i].from, requests[i].roomName);
			requestButtons.Add(button);
		}

		// The height fits all buttons exactly, so 3 requests give 405.
		containerRequests.SetDimensions((int)containerRequests.localSize.x, 
		                  (int)(requests.Count * distanceBetweenButtons));
	}

	public void FriendsList(List<FacebookManager.Friend> friends)
	{
		if (friendButtonPrefab == null) 
		{
			friendButtonPrefab = Resources.Load("FriendButton") as GameObject;
			friendButtons = new List<RequestButton>();

		}
		foreach (RequestButton rb in friendButtons) LevelGenerator.pool.SaveObject(rb.gameObject);
		friendButtons.Clear();

		for (int i = 0; i < friends.Count; i++)
		{
			RequestButton button = LevelGenerator.pool.GetObject(friendButtonPrefab).GetComponent<RequestButton> ();
			button.transform.parent = friendsParent;
			button.transform.localPosition = startPosFriends.localPosition - Vector3.up * (distanceBetweenButtons * (i));
			button.transform.localScale = Vector3.one;
			// A null room name sets this button up for a friend rather than for a request.
			button.SetUp(this, friends[i], null);
			friendButtons.Add(button);
		}
		
		containerFriends.SetDimensions((int)containerFriends.localSize.x, 
		                              (int)(friends.Count * distanceBetweenButtons));
	}
	
	public void RemoveRequest(FacebookManager.Friend friend) { fb.RemoveRequest(friend); }
	
	public void ExitMultiplayer()
	{
		Disconnect();
		UnityEngine.SceneManagement.SceneManager.LoadScene("KiduRunner");
	}

	[PunRPC]
	void Ready(int seed)
	{
		NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.StartingGame, NotificationMenu.NotificationAction.NotShowing);
		// The seed is set before OnStartGame runs, so any code it triggers sees the shared value.
		Utiles.seed = seed;
		RunnerGeneralUIController.OnStartGame();
		lobby.SetActive(false);
		countdown.Play();
	}

	[PunRPC]
	void RoomInactive()
	{
		NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.Error, NotificationMenu.NotificationAction.Accept);
		Disconnect();
	}

	public void OnDismiss (NotificationMenu.NotificationMessage message, NotificationMenu.NotificationAction action)
	{
		switch (message) 
		{
		case NotificationMenu.NotificationMessage.Connecting:
		case NotificationMenu.NotificationMessage.WaitingQuick:
		case NotificationMenu.NotificationMessage.WaitingCustom:
			if (action.Equals(NotificationMenu.NotificationAction.Cancel))
			{
				// Other players are only told if this client created the room and the match hasn't
				// begun; the buffered RPC also reaches anyone who joins later.
				if (createdRoom && !gameStarted) photonView.RPC("RoomInactive", PhotonTargets.OthersBuffered);
				Disconnect();
				NotificationMenu.HideNotification();
			}
			break;
		}
	}

	public void OnNoAction (NotificationMenu.NotificationMessage message, NotificationMenu.NotificationAction action)
	{ 
	}
}
