// Stand-in for the Facebook SDK: a sign-in service whose answers are made from the call; callbacks come on a later frame.
// Host members: FB.Friends (names of the invitable friends), FB.CancelNextDialog(), FB.Reset().
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);
	public enum HttpMethod { GET, POST }

	public class FBResult
	{
		public string Text { get; private set; }
		public string Error { get; private set; }
		public FBResult(string text, string error = null) { Text = text; Error = error; }
	}

	public class FBAppRequestsFilterGroup
	{
		public FBAppRequestsFilterGroup(string name, List<string> ids) { }
	}

	public static class FB
	{
		public static List<string> Friends = new List<string>();
		public static bool IsLoggedIn { get; private set; }
		static List<string> granted = new List<string>();
		static List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
		static bool cancelNext;
		static int lastId;
		static GameObject runner;

		public static void CancelNextDialog() { cancelNext = true; }
		public static void Reset() { IsLoggedIn = false; Friends = new List<string>(); granted.Clear(); queue.Clear(); cancelNext = false; }

		/// <summary>
		/// onHideUnity is never called here, unlike the SDK, which calls it when the game is hidden
		/// or shown.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			Later(() => { if (onInitComplete != null) onInitComplete(); });
		}

		public static void Login(string scope = "", FacebookDelegate callback = null)
		{
			if (Cancelled(callback)) return;
			Later(() => {
				IsLoggedIn = true;
				foreach (string s in scope.Split(','))
					if (s.Trim() != "" && !granted.Contains(s.Trim())) granted.Add(s.Trim());
				Reply(callback, new Dictionary<string, object> { { "user_id", "me" }, { "granted_scopes", granted } });
			});
		}

		/// <summary>
		/// The form is dropped, so nothing is uploaded, unlike the SDK, which sends the form data
		/// with the request.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData) { API(query, method, callback); }

		/// <summary>
		/// Only the four method-and-path pairs below are answered, from the stub's own state; any
		/// other call gets an "unsupported call" error rather than going to the Graph API.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
		{
			object answer = null;
			switch (method + " " + query)
			{
			case "GET /me/permissions":
				answer = new Dictionary<string, object> { { "data", granted.ConvertAll(p => new Dictionary<string, object> { { "permission", p }, { "status", "granted" } }) } };
				break;
			case "GET /v2.0/me/invitable_friends":
				answer = new Dictionary<string, object> { { "data", Friends.ConvertAll(n => new Dictionary<string, object> {
					{ "id", FriendId(n) }, { "name", n }, { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "pic/" + FriendId(n) } } } } } }) } };
				break;
			case "POST /me/photos":
				answer = new Dictionary<string, object> { { "id", NewId() }, { "post_id", NewId() } };
				break;
			case "POST /me/feed":
				answer = new Dictionary<string, object> { { "id", NewId() } };
				break;
			}
			if (answer != null) Answer(callback, answer);
			else Later(() => { if (callback != null) callback(new FBResult("", "unsupported call")); });
		}

		/// <summary>
		/// No dialog opens: the reply holds a new request id and the given recipients, and the
		/// filters, exclusions and recipient cap are ignored.
		/// </summary>
		public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
		{
			if (Cancelled(callback)) return;
			Answer(callback, new Dictionary<string, object> { { "request", NewId() }, { "to", to ?? new string[0] } });
		}

		static string FriendId(string name) { return "friend_" + name.Replace(' ', '_'); }
		static string NewId() { return (++lastId).ToString(); }

		static bool Cancelled(FacebookDelegate callback)
		{
			if (!cancelNext) return false;
			cancelNext = false;
			Answer(callback, new Dictionary<string, object> { { "cancelled", true } });
			return true;
		}

		static void Answer(FacebookDelegate callback, object answer) { Later(() => Reply(callback, answer)); }
		static void Reply(FacebookDelegate callback, object answer) { if (callback != null) callback(new FBResult(JsonSerializer.Serialize(answer))); }

		// Queues an action for a later frame, run by a hidden object's Update.
		static void Later(Action action)
		{
			if (runner == null)
			{
				runner = new GameObject("[FB]");
				runner.AddComponent<FBRunner>();
				UnityEngine.Object.DontDestroyOnLoad(runner);
			}
			queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}

		internal static void RunQueued()
		{
			List<KeyValuePair<int, Action>> due = queue.FindAll(q => q.Key < Time.frameCount);
			queue.RemoveAll(q => q.Key < Time.frameCount);
			foreach (KeyValuePair<int, Action> q in due) q.Value();
		}
	}

	class FBRunner : MonoBehaviour
	{
		void Update() { FB.RunQueued(); }
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return Value(doc.RootElement);
		}

		static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Value(p.Value);
				return d;
			case JsonValueKind.Array:
				List<object> l = new List<object>();
				foreach (JsonElement x in e.EnumerateArray()) l.Add(Value(x));
				return l;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: long n; return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}
	}
}
