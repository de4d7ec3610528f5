/*
 * Wraps the Facebook SDK in a singleton that is created on first use and kept across scenes. It
 * logs in, asks for permissions and runs one of four actions: posting a screenshot, posting a feed
 * entry, inviting shuffled invitable friends, or opening the request dialog. A public action
 * stores its arguments and the pending action in fields; if login or permission is missing, it
 * starts a login coroutine whose callbacks check /me/permissions and call DoActionOnLoginFinish to
 * repeat the stored action. Results go through one shared onActionFinishCallback as an
 * ActionFacebook and ActionState pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Facebook.MiniJSON;
using Facebook;
using System;
using System.Linq;


public class BPSocial : MonoBehaviour
{
	/// <summary>
	/// Prefixed only to the invitable_friends path in InviteFriend; the permissions, photos and
	/// feed calls use unversioned paths.
	/// </summary>
	private const string apiVersion = "v2.0";

	#region Private variables

	/// <summary>
	/// Title and body used by CallAppRequest for the direct invite dialog.
	/// </summary>
	private string inviteFriend_title = "Invite Friend";
	private string inviteFriend_message = "Hi friend, This is great game to play";

	/// <summary>
	/// Arguments kept while a publish_actions login is pending, so DoActionOnLoginFinish can call
	/// PostScreenShot or PostFeed again with the same values.
	/// </summary>
	private string postScreenshot_content = string.Empty;

	private string postFeed_message = string.Empty;
	private string postFeed_name = string.Empty;
	private string postFeed_description = string.Empty;
	private string postFeed_link = string.Empty;
	private string postFeed_picture = string.Empty;
	#endregion


	#region Private viriables
	/// <summary>
	/// Action to repeat after a login. It is set only on paths that need a login and is never
	/// cleared, so a later Login call repeats the last recorded action; the default None matches no
	/// case.
	/// </summary>
	private ActionFacebook actionAfterLogin;
	/// <summary>
	/// Invitable friend ids, shuffled once after loading. Null means not yet requested, and a load
	/// error sets it back to null so the next InviteFriend requests the list again.
	/// </summary>
	ArrayList friends;
	/// <summary>
	/// Start index of the next batch in CallAppRequest; it only grows, and the modulo there wraps
	/// it around the list.
	/// </summary>
	int offset = 0;

	private Texture2D postScreenshot_texture;

	/// <summary>
	/// Becomes true once the /me/permissions text contains the permission name. While it is false,
	/// PostScreenShot and PostFeed go through the login path first.
	/// </summary>
	private bool publishActionPermissed = false;
	/// <summary>
	/// Exposed read-only through UserFriendPermissed; InviteFriend itself does not check it.
	/// </summary>
	private bool userFriendPermissed = false;

	/// <summary>
	/// Set by the FB.Init callback; each login coroutine waits a frame at a time until it is true.
	/// </summary>
	private bool isInit = false;

	/// <summary>
	/// Shared result callback. Each public action may replace it, so any later result is reported
	/// to whichever callback was stored last.
	/// </summary>
	private FacebookActionFinishCallabck onActionFinishCallback;
	#endregion

	#region Singleton
	private static BPSocial instance;
	/// <summary>
	/// Marking the new object DontDestroyOnLoad keeps the one instance through scene loads; adding
	/// the component runs Awake, which starts FB.Init.
	/// </summary>
	public static BPSocial Instance {
		get {
			// Nếu thực thể này chưa được khởi tạo -> tạo mới
			if (instance == null) {
				GameObject gameObject = new GameObject ("[Facebook_Social]");
				DontDestroyOnLoad (gameObject);
				instance = gameObject.AddComponent<BPSocial> ();
			}
				
			return instance;
		}
	}
	#endregion

	#region Unity callback methods
	// Awake function from Unity's MonoBehavior
	void Awake ()
	{
		FB.Init (OnInitComplete, null);
	}

	void OnInitComplete ()
	{
		isInit = true;
	}
	#endregion

	#region Login Logic
	/// <summary>
	/// Logs in with no extra scope once the SDK is ready. On success it passes a success string to
	/// resultState and repeats the pending action; on failure it passes a cancel string and signals
	/// JustLogin with Cancel. If the user is already logged in, it repeats the action at once and
	/// never calls resultState.
	/// </summary>
	public IEnumerator Login (Action<string> resultState)
	{
		while (!isInit)
			yield return new WaitForEndOfFrame ();

		if (!FB.IsLoggedIn) {
			FB.Login (string.Empty, delegate(FBResult result) {
				if (FB.IsLoggedIn) {
					if (resultState != null)
						resultState ("Susscess");
					DoActionOnLoginFinish ();
				} else {
					if (resultState != null)
						resultState ("Cancel");

					if (onActionFinishCallback != null)
						onActionFinishCallback (ActionFacebook.JustLogin, ActionState.Cancel);
				}
			});
		} else {		
			DoActionOnLoginFinish ();
		}
		yield return null;
	}

	/// <summary>
	/// When logged out, it logs in asking for publish_actions. When logged in, it reads
	/// /me/permissions first and repeats the pending action only if the response text contains the
	/// name; otherwise it asks again through FB.Login.
	/// </summary>
	public IEnumerator LoginForPushlishAction ()
	{
		while (!isInit)
			yield return new WaitForEndOfFrame ();
		
		if (!FB.IsLoggedIn) {
			FB.Login ("publish_actions", OnLoginForPublishActionCallback);
		} else {
			FB.API ("/me/permissions", HttpMethod.GET, delegate(FBResult response) {
				if (response.Text.Contains ("publish_actions")) {
					publishActionPermissed = true;
					DoActionOnLoginFinish ();
				} else {
					FB.Login ("publish_actions", OnLoginForPublishActionCallback);
				} 
			});
		}
		yield return null;
	}

	/// <summary>
	/// Same flow as LoginForPushlishAction, but for user_friends and userFriendPermissed.
	/// </summary>
	public IEnumerator LoginForInviteFriend ()
	{
		while (!isInit)
			yield return new WaitForEndOfFrame ();

		if (!FB.IsLoggedIn) {
			FB.Login ("user_friends", OnLoginForInviteFriendCallback);
		} else {
			FB.API ("/me/permissions", HttpMethod.GET, delegate(FBResult response) {
				if (response.Text.Contains ("user_friends")) {
					userFriendPermissed = true;
					DoActionOnLoginFinish ();
				} else {
					FB.Login ("user_friends", OnLoginForInviteFriendCallback);
				} 
			});
		}
		yield return null;
	}
	/// <summary>
	/// Rechecks /me/permissions after the login attempt instead of using the login result. A
	/// missing name is reported as JustLogin with PermisionNotPermitted.
	/// </summary>
	private void OnLoginForInviteFriendCallback (FBResult result)
	{
		FB.API ("/me/permissions", HttpMethod.GET, delegate(FBResult response) {

			if (response.Text.Contains ("user_friends")) {
				userFriendPermissed = true;
				DoActionOnLoginFinish ();
			} else {
				onActionFinishCallback (ActionFacebook.JustLogin, ActionState.PermisionNotPermitted);
			}
		});
	}

	private void OnLoginForPublishActionCallback (FBResult result)
	{
		FB.API ("/me/permissions", HttpMethod.GET, delegate(FBResult response) {
			if (response.Text.Contains ("publish_actions")) {
				publishActionPermissed = true;
				DoActionOnLoginFinish ();
			} else {
				onActionFinishCallback (ActionFacebook.JustLogin, ActionState.PermisionNotPermitted);
			}
		});
	}


	/// <summary>
	/// Calls the stored action with the stored arguments and callback; None and JustLogin match no
	/// case and do nothing.
	/// </summary>
	private void DoActionOnLoginFinish ()
	{
		
		switch (actionAfterLogin) {
		case ActionFacebook.PostScreenShot:
			PostScreenShot (postScreenshot_content, onActionFinishCallback);
			break;
		case ActionFacebook.InviteFriend:
			InviteFriend (onActionFinishCallback);
			break;
		case ActionFacebook.PostFeed:
			PostFeed (postFeed_message, postFeed_name, postFeed_description, postFeed_link, postFeed_picture, onActionFinishCallback);
			break;
		case ActionFacebook.InviteFriendSelector:
			InviteFriendSelector (onActionFinishCallback);
			break;
		}
	}
	#endregion

	#region Public Get Set
	public bool UserFriendPermissed {
		get {
			return userFriendPermissed;
		}
	}

	#endregion

	#region Action invite friend
	/// <summary>
	/// Works in three stages. When logged out, it records the action and logs in. When logged in
	/// with no list, it requests invitable friends, and the response handler opens the dialog. With
	/// a list already loaded, it opens the next batch. A null callback argument keeps the stored
	/// callback.
	/// </summary>
	public void InviteFriend (FacebookActionFinishCallabck onActionFinishCallback)
	{
		if (onActionFinishCallback != null)
			this.onActionFinishCallback = onActionFinishCallback;

		if (!FB.IsLoggedIn) {
			actionAfterLogin = ActionFacebook.InviteFriend;
			StartCoroutine (Login (null));

		} else if (friends == null) {
			// The list is created before the request returns, so another call during the request
			// goes to CallAppRequest with whatever has loaded.
			friends = new ArrayList ();
			FB.API ("/" + apiVersion + "/me/invitable_friends", HttpMethod.GET, GetListFriendCallBack);
		} else {
			CallAppRequest ();
		}
	}

	public void GetListFriendCallBack (FBResult result)
	{
		if (!string.IsNullOrEmpty (result.Error)) {
			friends = null;
			onActionFinishCallback (ActionFacebook.InviteFriend, ActionState.Error);
		} else {
			var resultDictionary = Json.Deserialize (result.Text) as Dictionary<string,object>;

			// Expects a data array whose entries carry id, name and picture.data.url; the direct
			// casts depend on that shape.
			var data = (List<object>)resultDictionary ["data"];
			for (int i = 0; i < data.Count; i++) {
				var friendInfo = (Dictionary<string,object>)data [i];
				string friend_id = (string)friendInfo ["id"];
				string friend_name = (string)friendInfo ["name"];
				var friend_picInfo = (Dictionary<string,object>)friendInfo ["picture"];
				var friend_picData = (Dictionary<string,object>)friend_picInfo ["data"];
				string friend_picURL = (string)friend_picData ["url"];
				friends.Add (friend_id);
			}

			// Fisher–Yates shuffle: each slot t swaps with a random index in [t, Count), since the
			// int overload of Random.Range excludes the upper bound. With 3 ids, t=0 picks from
			// 0..2, t=1 from 1..2, and t=2 only itself.
			for (int t = 0; t < friends.Count; t++) {
				string tmp = (string)friends [t];
				int r_index = UnityEngine.Random.Range (t, friends.Count);
				friends [t] = friends [r_index];
				friends [r_index] = tmp;
			}
			CallAppRequest ();
		}

	}

	void CallAppRequest ()
	{

		// Sends up to 50 ids per dialog, starting at offset and wrapping. With 120 friends, the
		// calls take 0–49 and then 50–99. At offset 100 the third takes 100–119, then wraps to
		// 0–29, and offset becomes 150. The fourth starts at 150 % 120 = 30.
		int numFriend = Mathf.Min (friends.Count, 50);
		string[] friendsShow = new string[numFriend];
		for (int i = 0; i < numFriend; i++) {
			friendsShow [i] = (string)friends [(i + offset) % friends.Count];
		}
		offset += numFriend;
		FB.AppRequest (
            message: inviteFriend_message,
			to: friendsShow,
			filters: null,
			excludeIds: null,
			maxRecipients: 50,
			data: string.Empty,
			title: inviteFriend_title,
			callback: OnAppRequestCallback
		);
	}

	/// <summary>
	/// Success means the response text contains both request and to; anything else, errors
	/// included, is reported as Cancel.
	/// </summary>
	void OnAppRequestCallback (FBResult result)
	{
		if (onActionFinishCallback != null) {
			if (result.Text.Contains ("request") && result.Text.Contains ("to"))
				onActionFinishCallback (ActionFacebook.InviteFriend, ActionState.Success);
			else
				onActionFinishCallback (ActionFacebook.InviteFriend, ActionState.Cancel);

		}
	}
	#endregion

	#region Action post screenshot
	/// <summary>
	/// Every call starts a new capture, including the call made again after login. Without publish
	/// permission, the content is stored and the post waits for the login flow.
	/// </summary>
	public void PostScreenShot (string content, FacebookActionFinishCallabck onActionFinishCallback)
	{
		this.onActionFinishCallback = onActionFinishCallback;

		StartCoroutine (TakeScreenshot ());

		if (!publishActionPermissed) {
			postScreenshot_content = content;
			actionAfterLogin = ActionFacebook.PostScreenShot;
			StartCoroutine (LoginForPushlishAction ());
		} else {
			StartCoroutine (PostPhoto (content));
		}
	}

	// The screenshot is read at the end of the frame, so the photo goes up after it.
	IEnumerator PostPhoto (string content)
	{
		yield return new WaitForEndOfFrame ();
		WWWForm wwwForm = new WWWForm ();
		wwwForm.AddBinaryData ("image", postScreenshot_texture.EncodeToPNG ());
		wwwForm.AddField ("message", content);
		FB.API ("/me/photos", HttpMethod.POST, PostPhotoCallBack, wwwForm);
	}

	/// <summary>
	/// Only an error, or a response containing both id and post_id, produces a callback; any other
	/// response reports nothing.
	/// </summary>
	void PostPhotoCallBack (FBResult result)
	{
		if (!string.IsNullOrEmpty (result.Error)) {
			onActionFinishCallback (ActionFacebook.PostScreenShot, ActionState.Error);
		} else {
			if (result.Text.Contains ("id") && result.Text.Contains ("post_id")) {
				onActionFinishCallback (ActionFacebook.PostScreenShot, ActionState.Success);
			}
		}
	}

	/// <summary>
	/// Waiting for the end of the frame lets ReadPixels copy the fully rendered screen into a
	/// screen-sized RGB24 texture without mipmaps. Apply uploads it before it is stored for
	/// PostPhoto.
	/// </summary>
	public IEnumerator TakeScreenshot ()
	{
		// Find out when exactly we need to take the screen shot
		yield return new WaitForEndOfFrame ();

		// Take screenshot here
		Screen.fullScreen = true;
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);

		tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		tex.Apply ();

		postScreenshot_texture = tex;
	}
	#endregion

	#region Action post feed
	/// <summary>
	/// Without publish permission, the five values are stored and the post waits for login.
	/// Otherwise they are sent as fields of a POST to /me/feed.
	/// </summary>
	public void PostFeed (string message, string name, string description, 
	                      string link, string picture, FacebookActionFinishCallabck onActionFinishCallback)
	{
		this.onActionFinishCallback = onActionFinishCallback;

		if (!publishActionPermissed) {
			postFeed_message = message;
			postFeed_name = name;
			postFeed_description = description;
			postFeed_link = link;
			postFeed_picture = picture;

			actionAfterLogin = ActionFacebook.PostFeed;
			StartCoroutine (LoginForPushlishAction ());
		} else {
			var data = new Dictionary<string, string>();
			data.Add ("message", message);
			data.Add ("name", name);
			data.Add ("description", description);
			data.Add ("link", link);
			data.Add ("picture", picture);

			FB.API ("/me/feed", HttpMethod.POST, PostFeedCallback, data);

		}
	}

	/// <summary>
	/// Checks in order: an error gives Error, text containing id gives Success, text containing
	/// cancelled gives Cancel, and anything else gives no callback.
	/// </summary>
	private void PostFeedCallback (FBResult result)
	{
		if (!string.IsNullOrEmpty (result.Error)) {//false parameter
			onActionFinishCallback (ActionFacebook.PostFeed, ActionState.Error);
		} else if (result.Text.Contains ("id")) {//success
			onActionFinishCallback (ActionFacebook.PostFeed, ActionState.Success);
		} else if (!string.IsNullOrEmpty (result.Error) || result.Text.Contains ("cancelled")) {//click cancel button
			onActionFinishCallback (ActionFacebook.PostFeed, ActionState.Cancel);
		}
	}
	#endregion

	#region InviteFriendSelector
	/// <summary>
	/// Opens the SDK request dialog with a fixed message and an empty title. The input locals all
	/// start empty or zero, so suggestedFriends and maxRecipients stay null and the filter and
	/// group loops add nothing.
	/// </summary>
	public void InviteFriendSelector (FacebookActionFinishCallabck onActionFinishCallback)
	{
		string title = string.Empty;
		string message = "I play great zombie game! You should try it! :)";
		string[] filter = new string[] { "None (default)", "app_users", "app_non_users" };//filter for friend users
		int selectFilter = 0;
		List<string> excludeIDsList = new List<string>();
		List<string> groupIDsList = new List<string>();

		int GroupCount = 0;
		string inputData = "{}";
		string inputTo = string.Empty;
		string inputMaxRecipients = string.Empty;

		if (onActionFinishCallback != null)
			this.onActionFinishCallback = onActionFinishCallback;

		// DoActionOnLoginFinish calls this method again after the login completes.
		if (!FB.IsLoggedIn) {
			actionAfterLogin = ActionFacebook.InviteFriendSelector;
			StartCoroutine (Login (null));

		} else {
			int? maxRecipients = null;
			int parsedMaxRecipients;
			if (inputMaxRecipients != string.Empty && int.TryParse (inputMaxRecipients, out parsedMaxRecipients))
				maxRecipients = parsedMaxRecipients;
			string[] suggestedFriends = inputTo == string.Empty ? null : inputTo.Split(',');

			List<object> filters = new List<object>();
			if (selectFilter > 0) {
				filters.Add(filter[selectFilter]);
			}
			if (GroupCount > 0) {
				for(int j = 0;j < GroupCount;j++) {
					filters.Add(new FBAppRequestsFilterGroup(excludeIDsList[j],
						groupIDsList[j].Split(',').ToList()));
				}
			}
			//invite friend
			FB.AppRequest(
                message: message,
				filters: null,
				data: inputData,
				to: suggestedFriends,
				maxRecipients: maxRecipients,
				title: title,
				callback: InviteFriendSelectorCallback
			);
		}
	}

	/// <summary>
	/// An error or cancelled text gives Cancel; text containing both request and to gives Success;
	/// anything else gives no callback.
	/// </summary>
	public void InviteFriendSelectorCallback (FBResult result)
	{
		if (onActionFinishCallback != null) {
			if (!string.IsNullOrEmpty (result.Error) || result.Text.Contains ("cancelled"))
				onActionFinishCallback (ActionFacebook.InviteFriendSelector, ActionState.Cancel); 
            else if (result.Text.Contains ("request") && result.Text.Contains ("to"))
				onActionFinishCallback (ActionFacebook.InviteFriendSelector, ActionState.Success);
		}
	}
	#endregion
}

/// <summary>
/// Enum - Action facebook
/// </summary>
public enum ActionFacebook
{
	/// <summary>
	/// Default of actionAfterLogin; repeats nothing after login.
	/// </summary>
	None,
	/// <summary>
	/// Reported only for login outcomes: a cancelled login or a missing permission.
	/// </summary>
	JustLogin,
	PostFeed,
	PostScreenShot,
	InviteFriendSelector,
	InviteFriend
}

/// <summary>
/// Enum - action state
/// </summary>
public enum ActionState
{
	Success,
	Cancel,
	Error,
	/// <summary>
	/// Reported when /me/permissions lacks the requested name after a login attempt.
	/// </summary>
	PermisionNotPermitted
}

/// <summary>
/// Facebook action finish callabck.
/// </summary>
public delegate void FacebookActionFinishCallabck (ActionFacebook action, ActionState state);
