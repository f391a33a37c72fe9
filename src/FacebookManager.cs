/*
 * Logs the player into Facebook, then loads their friends and first name and polls their pending
 * app requests so another component can build the multiplayer lobby. Control runs as a chain of
 * SDK callbacks: Connect initialises the SDK, LogIn asks for read permissions, and UserLoggedIn
 * starts both the friend-list call and the name call. OnFriendList fills the static Friend cache
 * keyed by id, hands it to NetworkManager, starts picture downloads and begins request polling.
 * Each RequestsCallback turns requests into room invitations and schedules the next poll with
 * Invoke. Failures show a Retry notification whose OnDismiss restarts the whole chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;
using System.Linq;

public class FacebookManager : MonoBehaviour, IMultiplayerNotification
{
	[System.Serializable]
	public class Friend
	{
		/// <summary>
		/// Wins and losses are saved in PlayerPrefsX under this prefix plus the friend id, as a
		/// two-element string array in the order wins, losses.
		/// </summary>
		private const string FRIENDS_KEY = "friends_";
		public string id;
		public string name;
		public string url;
		public string shortName;
		public Texture2D picture;
		/// <summary>
		/// Holds the values in the order wins, losses; it stays null for friends built without an
		/// id, so the properties below report zero for them.
		/// </summary>
		private string[] stats;
		private List<RequestButton> picturesUI;
		private bool _loaded;
		
		public int iWins {get{
				return stats != null ? int.Parse (stats[0]) : 0;
			}}
		public int iLoses {get{
				return stats != null ? int.Parse(stats[1]) : 0;
			}}
		public string sWins {get{
				return stats != null ? stats [0] : "0";
			}}
		public string sLoses {get{
				return stats != null ? stats [1] : "0";
			}}
		
		/// <summary>
		/// Only true is accepted: setting false is ignored, so a loaded picture never becomes
		/// unloaded. Setting true tells every registered button to refresh.
		/// </summary>
		public bool pictureLoaded {get {
				return _loaded;
			}set {
				if (value) {
					_loaded = value;
					if (picturesUI != null){
						foreach (RequestButton rb in picturesUI) rb.OnPictureLoaded();
					}
				}
			}}
		
		public void AddPictureListener(RequestButton rb)
		{
			if (picturesUI == null) picturesUI = new List<RequestButton>();
			picturesUI.Add(rb);
		}

		/// <summary>
		/// Split with no arguments splits on whitespace, so a name of three words yields its first
		/// word as shortName.
		/// </summary>
		public Friend(string friendName, string friendId = null, string pictureUrl = null)
		{
			name = friendName;
			id = friendId;
			url = pictureUrl;
			string[] words = name.Split();
			if (words != null && words.Length > 0) shortName = words[0];
			// Friends without an id, such as request senders missing from the cache, skip stored
			// stats and can't save wins or losses.
			if (id != null) GetStats();
		}

		public void UpdateWL(int wins, int loses)
		{
			if (id != null) {
				if (stats == null || stats.Length < 2) stats = new string[2];
				stats[0] = wins + string.Empty;
				stats[1] = loses + string.Empty;
				PlayerPrefsX.SetStringArray(FRIENDS_KEY + id, stats);
			} else Debug.Log("Amigo sin id");
		}

		/// <summary>
		/// Reads the same key that UpdateWL writes, with "0" and 2 given as defaults.
		/// </summary>
		private void GetStats()
		{
			stats = PlayerPrefsX.GetStringArray(FRIENDS_KEY + id, "0", 2);
		}
	}

	[System.Serializable]
	public class Request
	{
		public string requestID;
		public string roomName;
		public Friend from;

		public Request(string id, string room, Friend f)
		{
			requestID = id;
			roomName = room;
			from = f;
		}
	}

	public bool connectOnStart = false;
	NetworkManager manager;
	Dictionary<Friend,string> requests;
	static Dictionary<string,Friend> friends;
	public float requestRefreshDelay = 5.0f;
	bool firstTime = true;
	static string _myName;
	/// <summary>
	/// Falls back to the localized default whenever no name is stored; OnLoadMyName later
	/// overwrites it with the Facebook first name.
	/// </summary>
	public static string myName {get{
										if (string.IsNullOrEmpty(_myName)) myName = Localization.Get("You");
										return _myName;
									} set {
											_myName = value;
									}}
	/// <summary>
	/// Uses the selected opponent's first word of name, or a localized default when no friend is
	/// selected, as in quick matches.
	/// </summary>
	public static string otherName {get {
		return friend == null ? Localization.Get("Player2") : friend.shortName;
	} }
	/// <summary>
	/// Static so that NetworkManager can set and clear the current opponent directly.
	/// </summary>
	public static Friend friend = null;

	void Awake ()
	{
		// Static fields survive scene loads, so the opponent from an earlier match is cleared
		// here.
		friend = null;
		firstTime = true;
		manager = gameObject.GetComponent<NetworkManager>();
		if (connectOnStart && PlayerPrefsX.GetBool("fbAutoLogIn", true)) Connect();

	}

	public void Connect()
	{
		// Marks the next successful request poll as the first one, so RequestsCallback hides the
		// Connecting notification that is shown next.
		firstTime = true;
		NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.Connecting, NotificationMenu.NotificationAction.NotShowing);
		if (!FB.IsInitialized) FB.Init(InitCallback, OnHideUnity, null);
		else LogIn();
	}

	void OnHideUnity(bool isGameShown) 
	{
		if (!isGameShown) Time.timeScale = 0; // pause the game - we will need to hide
		else Time.timeScale = 1; // start the game back up - we're getting focus again
	}

	void InitCallback() 
	{
		if (FB.IsInitialized) LogIn();
		else 
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
			NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.Error, NotificationMenu.NotificationAction.Retry, this);
		}
	}
	
	private void LogIn()
	{
		FB.ActivateApp();
		if (!FB.IsLoggedIn)
		{
			// The user_friends permission is what lets the later me/friends call return data.
			List<string> permissions = new List<string>() { "public_profile", "email", "user_friends" };
			FB.LogInWithReadPermissions(permissions, AuthCallback);
		} else UserLoggedIn();
	}
	
	private void AuthCallback(ILoginResult result)
	{
		// An error or a cancelled dialog gives NoConnection with Retry; a login that still ends
		// logged out gives a generic Error.
		if (!string.IsNullOrEmpty(result.Error) || result.Cancelled) NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.NoConnection, NotificationMenu.NotificationAction.Retry, this);
		else if (FB.IsLoggedIn) UserLoggedIn();
		else NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.Error, NotificationMenu.NotificationAction.Retry, this);
	}

	private void UserLoggedIn()
	{
		GetFriendList();
		FB.API("/me?fields=first_name", HttpMethod.GET, OnLoadMyName);
		// Enables automatic login in Awake next time; choosing Cancel in OnDismiss turns it off
		// again.
		PlayerPrefsX.SetBool("fbAutoLogIn", true);
	}

	void OnLoadMyName(IGraphResult result)
	{
		if (string.IsNullOrEmpty(result.Error))
		{
			IDictionary info = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as IDictionary;
			myName = info["first_name"].ToString();
		}
		else Debug.Log("Error gathering player name");
	}
	
	private void GetFriendList()
	{
		if (FB.IsLoggedIn) FB.API("me/friends?fields=id,name,installed,picture", HttpMethod.GET, OnFriendList);
	}
	
	void OnFriendList(IGraphResult result) 
	{
		if (string.IsNullOrEmpty(result.Error)) 
		{
			try{
				Dictionary<string, object> info = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
				List < object > data = info ["data"] as List< object > ;
				
				// The cache is static and persists, so each friend is built only once per id and
				// its picture and stats are not loaded again on reconnect.
				if (friends == null) friends = new Dictionary<string, Friend>();
				for (int i = 0; i < data.Count; i++)
				{
					// Each entry has its own try, so a malformed friend is logged and skipped
					// without losing the rest of the list.
					try
					{
						var dataInfo = data [i] as Dictionary < string, object > ;
						var id = dataInfo ["id"] as string;
						Friend cached;
						if (!friends.TryGetValue(id, out cached))
						{
							var friendName = dataInfo["name"] as string;
							var pictureObjects = dataInfo["picture"] as Dictionary < string, object >;
							var pictureDataObjects = pictureObjects["data"] as Dictionary < string, object >;
							var pictureURL = pictureDataObjects["url"] as string;

							cached = new Friend(friendName, id, pictureURL);
							friends.Add(id, cached);
						}
					}
					catch(System.Exception e)
					{
						Debug.Log("Error al cargar un amigo. " + e);
					}
				}

				// Hands over every cached friend, including ones from earlier calls. Request
				// polling starts only after the cache exists, so request senders can resolve to
				// cached Friend objects.
				manager.FriendsList(friends.Values.ToList());
				StartCoroutine(LoadPictures());
				LoadRequests();
			}
			catch(System.Exception e)
			{
				Debug.Log("Error al cargar amigos. " + e);
			}
		}
		else
		{
			Debug.Log("Error al cargar amigos. " + result.Error);
			NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.NoConnection, NotificationMenu.NotificationAction.Retry, this);
		}
	}
	
	/// <summary>
	/// Downloads pictures one at a time, waiting for each one before starting the next. Friends
	/// that already have a picture or have no URL are skipped.
	/// </summary>
	IEnumerator LoadPictures()
	{
		foreach(Friend friend in friends.Values) 
		{
			if (friend.pictureLoaded || string.IsNullOrEmpty(friend.url)) continue;

			WWW www = new WWW(friend.url);
			yield return www;
			
			if (string.IsNullOrEmpty(www.error))
			{
				friend.picture = www.texture;
				friend.pictureLoaded = true;
			} 
			else Debug.Log(www.error);
		}
	}

	// Request Handling
	public void LoadRequests()
	{
		if (FB.IsLoggedIn) FB.API("/me/apprequests", HttpMethod.GET, RequestsCallback);
	}
	
	private void RequestsCallback(IGraphResult result)
	{		
		if (result != null && string.IsNullOrEmpty(result.Error)) 
		{
			try
			{
				Dictionary<string, object> info = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
				List < object > data = info ["data"] as List< object > ;
				// Rebuilt on every poll, so requests that have gone from the server also vanish
				// from the lobby.
				requests = new Dictionary<Friend, string>();
				List<Request> roomRequests = new List<Request>();
				for (int i = 0; i < data.Count; i++)
				{
					string idToDelete = null;
					try{
						var dataInfo = data [i] as Dictionary < string, object > ;
						var id = dataInfo ["id"] as string;
						idToDelete = id;
						// The request's data field carries the room name that InviteToRoom sent.
						var roomName = dataInfo ["data"] as string;
						if (!string.IsNullOrEmpty(roomName) && !string.IsNullOrEmpty(id)) {
							var fromObj = dataInfo["from"] as Dictionary < string, object >;
							var senderId = fromObj["id"] as string;
							Friend sender;
							// A sender missing from the cache gets a Friend with only a name, so
							// the lobby can still show the request.
							if (friends == null || !friends.TryGetValue(senderId, out sender)) 
							{
								var friendName = fromObj["name"] as string;
								sender = new Friend(friendName);
							}
							
							string req;
							// Only the first request per Friend object is kept; any later one in
							// the same poll is deleted on the server.
							if (!requests.TryGetValue(sender, out req)) 
							{
								requests.Add(sender, id);
								roomRequests.Add(new Request(id, roomName, sender));
							}
							else FB.API("/" + id, HttpMethod.DELETE, AutoDelete);
						}
					}
					catch(System.Exception e)
					{
						Debug.Log("Something went wrong. " + e);
						// A request that fails to parse is deleted whenever its id could be read.
						if (idToDelete != null) FB.API("/" + idToDelete, HttpMethod.DELETE, AutoDelete);
					}
				}
				if (firstTime) 
				{
					NotificationMenu.HideNotification();
					firstTime = false;
				}
				manager.AvaliableRooms(roomRequests);
				// Schedules the next poll; CancelInvoke clears any pending poll first, here and on
				// failure after the first poll, so only one stays scheduled.
				CancelInvoke();
				Invoke("LoadRequests", requestRefreshDelay);
			}
			catch(System.Exception e)
			{
				Debug.Log("Something went wrong. " + e);
				// A failed first poll stops polling and offers Retry instead; later failures just
				// schedule another poll.
				if (firstTime) NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.NoConnection, NotificationMenu.NotificationAction.Retry, this);
				else 
				{
					CancelInvoke();
					Invoke("LoadRequests", requestRefreshDelay);
				}
			}
		}
		else 
		{
			Debug.Log("Something went wrong. " + (result != null ? result.Error : "result == null"));
			if (firstTime) NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.NoConnection, NotificationMenu.NotificationAction.Retry, this);
			else 
			{
				CancelInvoke();
				Invoke("LoadRequests", requestRefreshDelay);
			}
		}
	}

	void OnDestroy()
	{ CancelInvoke(); }

	public void RemoveRequest(Friend friend)
	{
		string req;
		// Deletes the request both on the server and locally; OnDeleteCallback then refreshes the
		// list.
		if  (friend != null && requests.TryGetValue(friend, out req))
		{
			FB.API("/" + req, HttpMethod.DELETE, OnDeleteCallback);
			requests.Remove(friend);
		}
	}

	/// <summary>
	/// Only logs the outcome and doesn't trigger a new poll, unlike OnDeleteCallback.
	/// </summary>
	void AutoDelete(IGraphResult result)
	{
		if (string.IsNullOrEmpty(result.Error)) Debug.Log("Request auto deleted.");
		else print("Error autodeleting: " + result.Error);
	}

	void OnDeleteCallback(IGraphResult result)
	{
		if (string.IsNullOrEmpty(result.Error)) Debug.Log("Request deleted.");
		else Debug.Log("Error: " + result.Error);
		// Replaces the scheduled poll with an immediate one so the lobby reflects the deletion at
		// once.
		CancelInvoke();
		LoadRequests();
	}

	/// <summary>
	/// The recipient's RequestsCallback reads the room name back from this request's data and
	/// offers it as a room to join.
	/// </summary>
	public void InviteToRoom(string roomName, string recipient)
	{
		FB.AppRequest(
			"Let's play!",
			new string[] {recipient},
			null,
			null,
			null,
			roomName, // data is given to the application when the user comes in through this request
			"Kidu Trials", // Title to the message box
			InviteCallback
			);
	}

	/// <summary>
	/// On error or cancel, the room NetworkManager created for this invite is left by
	/// disconnecting. On success the waiting notification stays up.
	/// </summary>
	void InviteCallback(IAppRequestResult result)
	{
		if (!string.IsNullOrEmpty(result.Error)) 
		{
			manager.Disconnect();
			NotificationMenu.ShowNotification(NotificationMenu.NotificationMessage.Error, NotificationMenu.NotificationAction.Accept);
			Debug.Log("Error during invite " +  result.Error);
		}
		else if (result.Cancelled)
		{
			manager.Disconnect();
			NotificationMenu.HideNotification();
		}
	}

	/// <summary>
	/// Static, so it can be called without an instance; if the SDK is not yet initialised, it
	/// initialises it first and logs out in the init callback.
	/// </summary>
	public static void LogOut()
	{
		
		if (!FB.IsInitialized) 
		{
			FB.Init(delegate() 
			        { if(FB.IsInitialized) {FB.ActivateApp(); FB.LogOut();} }, null, null);
		}
		else  {FB.ActivateApp(); FB.LogOut();}
	}
	
	public void ShareButton()
	{
		// When not logged in, this only starts Connect; the share dialog is not opened once the
		// login completes.
		if (FB.IsInitialized && FB.IsLoggedIn) FB.Mobile.AppInvite(new System.Uri("https://fb.me/APP_LINK_ID"), new System.Uri("http://images.example/share_preview.png"), null);
		else Connect();
	}

	/// <summary>
	/// Retry restarts the full login chain. Cancel hides the message and turns off automatic login.
	/// </summary>
	public void OnDismiss (NotificationMenu.NotificationMessage message, NotificationMenu.NotificationAction action)
	{
		switch (message) 
		{
		case NotificationMenu.NotificationMessage.NoConnection:
		case NotificationMenu.NotificationMessage.Error:
			if (action.Equals(NotificationMenu.NotificationAction.Retry)) Connect();
			else if (action.Equals(NotificationMenu.NotificationAction.Cancel)) 
			{
				NotificationMenu.HideNotification();
				PlayerPrefsX.SetBool("fbAutoLogIn", false);
			}
			break;
		}
	}

	public void OnNoAction (NotificationMenu.NotificationMessage message, NotificationMenu.NotificationAction action)
	{ }
}
