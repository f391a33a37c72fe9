// Stand-in for the Facebook SDK's FB: sign-in to a local account whose friends and app requests live in memory (Facebook is absent).
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		internal class Request
		{
			internal string id, fromId, fromName, toId, message, data;
		}

		// The local account, set by the host.
		internal static string accountName = "Player";
		internal static string accountId = "100001";
		internal static Dictionary<string, string> friends = new Dictionary<string, string>();
		// Every app request, to this account and from it.
		internal static List<Request> requests = new List<Request>();
		private static long lastRequest = 500000000000000;
		private static List<Action> pending = new List<Action>();
		private static FacebookGameObject plugin;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get; private set; }

		internal static void AddFriend(string id, string name)
		{
			friends[id] = name;
		}

		// An app request from someone to this account; data is what the sender's game put in it.
		internal static string AddRequest(string fromId, string fromName, string data)
		{
			return NewRequest(fromId, fromName, accountId, "", data).id;
		}

		private static Request NewRequest(string fromId, string fromName, string toId, string message, string data)
		{
			Request r = new Request { id = ++lastRequest + "_" + toId, fromId = fromId, fromName = fromName, toId = toId, message = message, data = data };
			requests.Add(r);
			return r;
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Later(() =>
			{
				IsInitialized = true;
				if (onInitComplete != null)
					onInitComplete();
			});
		}

		public static void ActivateApp()
		{
			// Only checks that Init has run; the SDK's ActivateApp also logs an app activation
			// event.
			if (!IsInitialized)
				Debug.LogError("FB.ActivateApp: FB.Init() has not been called.");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			// No login dialog is shown, and the login always succeeds with every permission asked
			// for; the SDK's login lets the user cancel or decline.
			Later(() =>
			{
				IsLoggedIn = true;
				Dictionary<string, object> raw = new Dictionary<string, object> { { "user_id", accountId }, { "granted_permissions", permissions == null ? new List<string>() : new List<string>(permissions) } };
				if (callback != null)
					callback(new Result(null, false, Json.Serialize(raw)));
			});
		}

		public static void LogOut()
		{
			IsLoggedIn = false;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			Later(() =>
			{
				// Answered from the in-memory account rather than the Graph API over the network,
				// so only the paths that Graph handles work.
				Result result = Graph(query, method);
				if (callback != null)
					callback(result);
			});
		}

		// The graph calls the game makes: /me, me/friends, me/apprequests and deleting a request by id.
		private static Result Graph(string query, HttpMethod method)
		{
			if (!IsLoggedIn)
				return Failure("An active access token must be used to query information about the current user.");
			string[] parts = query.TrimStart('/').Split('?');
			string path = parts[0];
			string[] fields = null;
			if (parts.Length > 1)
				foreach (string arg in parts[1].Split('&'))
					if (arg.StartsWith("fields="))
						fields = arg.Substring(7).Split(',');
			if (method == HttpMethod.DELETE)
			{
				if (requests.RemoveAll(r => r.id == path) == 0)
					return Failure("(#100) Unsupported delete request. Object with ID '" + path + "' does not exist.");
				return Success(new Dictionary<string, object> { { "success", true } });
			}
			if (method != HttpMethod.GET)
				return Failure("(#100) Unsupported post request.");
			if (path == "me")
				return Success(Person(accountId, accountName, fields));
			List<object> data = new List<object>();
			if (path == "me/friends")
			{
				foreach (KeyValuePair<string, string> f in friends)
					data.Add(Person(f.Key, f.Value, fields));
				return Success(new Dictionary<string, object> { { "data", data }, { "summary", new Dictionary<string, object> { { "total_count", friends.Count } } } });
			}
			if (path == "me/apprequests")
			{
				foreach (Request r in requests)
					if (r.toId == accountId)
						data.Add(new Dictionary<string, object>
						{
							{ "id", r.id },
							{ "from", new Dictionary<string, object> { { "id", r.fromId }, { "name", r.fromName } } },
							{ "to", new Dictionary<string, object> { { "id", accountId }, { "name", accountName } } },
							{ "message", r.message },
							{ "data", r.data }
						});
				return Success(new Dictionary<string, object> { { "data", data } });
			}
			return Failure("(#803) Some of the aliases you requested do not exist: " + path);
		}

		// A user with the fields asked for; the id always comes, and id and name when none are asked for.
		private static Dictionary<string, object> Person(string id, string name, string[] fields)
		{
			Dictionary<string, object> all = new Dictionary<string, object>
			{
				{ "id", id },
				{ "name", name },
				{ "first_name", name.Split(' ')[0] },
				{ "installed", true },
				{ "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "is_silhouette", true }, { "url", "https://graph.facebook.example/" + id + "/picture" } } } } }
			};
			Dictionary<string, object> person = new Dictionary<string, object> { { "id", id } };
			foreach (string field in fields ?? new[] { "name" })
				if (all.ContainsKey(field))
					person[field] = all[field];
			return person;
		}

		private static Result Success(Dictionary<string, object> answer)
		{
			return new Result(null, false, Json.Serialize(answer));
		}

		private static Result Failure(string message)
		{
			Dictionary<string, object> error = new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" } };
			return new Result(message, false, Json.Serialize(new Dictionary<string, object> { { "error", error } }));
		}

		// Sends a request from this account to each friend named in to; data rides along for the friend's game.
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			// No request dialog is shown, unlike the SDK's AppRequest; here the request goes
			// straight to every id in to, and an empty to counts as cancelled.
			Later(() =>
			{
				Result result;
				List<string> recipients = to == null ? new List<string>() : new List<string>(to);
				if (!IsLoggedIn)
					result = Failure("An active access token must be used to send app requests.");
				else if (recipients.Count == 0)
					result = new Result(null, true, Json.Serialize(new Dictionary<string, object> { { "cancelled", true } }));
				else if (!recipients.TrueForAll(friends.ContainsKey))
					result = Failure("(#2) No valid recipients.");
				else
				{
					List<object> ids = new List<object>();
					foreach (string id in recipients)
						ids.Add(NewRequest(accountId, accountName, id, message, data).id);
					result = new Result(null, false, Json.Serialize(new Dictionary<string, object> { { "request", ids[0] }, { "to", recipients } }));
				}
				if (callback != null)
					callback(result);
			});
		}

		public static class Mobile
		{
			// The invite dialog is not shown here: the invite is logged and reported complete.
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Later(() =>
				{
					Result result;
					if (!IsLoggedIn)
						result = Failure("An active access token must be used to send app invites.");
					else
					{
						Debug.Log("FB.Mobile.AppInvite " + appLinkUrl + " " + previewImageUrl);
						result = new Result(null, false, Json.Serialize(new Dictionary<string, object> { { "didComplete", true } }));
					}
					if (callback != null)
						callback(result);
				});
			}
		}

		// The SDK answers on a later frame, through the object it adds to the scene.
		private static void Later(Action action)
		{
			if (plugin == null)
			{
				GameObject go = new GameObject("UnityFacebookSDKPlugin");
				UnityEngine.Object.DontDestroyOnLoad(go);
				plugin = go.AddComponent<FacebookGameObject>();
			}
			pending.Add(action);
		}

		internal static void Dispatch()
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
		}
	}

	internal sealed class FacebookGameObject : MonoBehaviour
	{
		private void Update()
		{
			FB.Dispatch();
		}
	}
}
