/*
 * Runs scenes and singletons through the GameTest helpers and checks the results by object
 * lookups, printed output and a list of callback results. Done records each action and state pair
 * in the order it arrives, so each social test compares the whole sequence it caused.
 */
using System.Collections.Generic;
using Facebook;
using UnityEngine;
using Xunit;

// Click to move (J24), Facebook sharing (J25) and the map data helpers (J27).
public class OtherTests : GameTest
{
	[Fact]
	public void ClickOnGroundSendsTheAgentThere()
	{
		Load("NavMesh");
		// The target must appear in Printed with one decimal, where the z of -0.05 shows as -0.1.
		Do("click 3 2", "wait 2.5");
		Assert.True(Vector3.Distance(new Vector3(3, 2, -0.05f), Find("Agent").transform.position) < 1e-4f);
		Assert.Contains("(3.0, 2.0, -0.1)", Printed);
	}

	[Fact]
	public void ClickOffTheGroundDoesNothing()
	{
		Load("NavMesh");
		// With the ground untagged, the click hits nothing the game acts on, so the agent stays
		// exactly at its start.
		Find("Ground").tag = "Untagged";
		Do("click Ground", "wait 1");
		Assert.True(Find("Agent").transform.position == new Vector3(-3, -2, -0.5f));
	}

	/// <summary>
	/// Filled by Done; xUnit makes a new test instance per test, so the list starts empty each
	/// time.
	/// </summary>
	readonly List<string> results = new List<string>();
	void Done(ActionFacebook action, ActionState state) { results.Add(action + " " + state); }

	[Fact]
	public void PostsLogInWithPublishPermissionThenSucceed()
	{
		Load("Home");
		BPSocial.Instance.PostFeed("msg", "name", "desc", "link", "pic", Done);
		// 0.2 s of frames lets PostFeed finish before PostScreenShot starts, and the user ends up
		// logged in.
		Engine.Run(0.2f);
		BPSocial.Instance.PostScreenShot("shot", Done);
		Engine.Run(0.2f);
		Assert.Equal(new[] { "PostFeed Success", "PostScreenShot Success" }, results);
		Assert.True(FB.IsLoggedIn);
	}

	[Fact]
	public void InviteSelectorSucceedsOrReportsTheCancel()
	{
		Load("Home");
		BPSocial.Instance.InviteFriendSelector(Done);
		Engine.Run(0.2f);
		// Set only after the first selector has finished, the cancel reaches the second one, which
		// reports Cancel.
		FB.CancelNextDialog();
		BPSocial.Instance.InviteFriendSelector(Done);
		Engine.Run(0.2f);
		Assert.Equal(new[] { "InviteFriendSelector Success", "InviteFriendSelector Cancel" }, results);
	}

	[Fact]
	public void CancelledLoginAndFailedFriendListAreReported()
	{
		Load("Home");
		FB.CancelNextDialog();
		// With its login cancelled, InviteFriend reports under JustLogin, not under its own
		// action.
		BPSocial.Instance.InviteFriend(Done);
		Engine.Run(0.2f);
		// A result carrying an error text, passed straight to the friend-list callback, gives
		// InviteFriend Error.
		BPSocial.Instance.GetListFriendCallBack(new FBResult("", "no network"));
		Assert.Equal(new[] { "JustLogin Cancel", "InviteFriend Error" }, results);
		Assert.False(FB.IsLoggedIn);
	}

	[Fact]
	public void MissingPermissionIsReported()
	{
		Load("Home");
		FB.CancelNextDialog();
		BPSocial.Instance.StartCoroutine(BPSocial.Instance.LoginForInviteFriend());
		BPSocial.Instance.InviteFriend(Done);
		Engine.Run(0.2f);
		Assert.Contains("JustLogin PermisionNotPermitted", results);
	}

	[Fact]
	public void MatrixStringRoundTripAndNames()
	{
		int[,] m = new int[11, 27];
		m[0, 26] = 6; m[3, 7] = 101; m[10, 0] = 2;
		Singleton s = Singleton.Instance();
		// 11 rows by 27 columns; the corner cells 0 26 and 10 0 show that rows and columns keep
		// their places.
		int[] arr = s.ConverStringToIntArray(s.ConverIntMatrixToString(m));
		Assert.Equal(m, s.ConvertMatrix(arr, 11, 27));
		GameObject item = new GameObject("item 3 7");
		// The name "item 3 7" gives i = 3 and j = 7, and a name without them, "Player", throws.
		Assert.Equal(3, GameUtil.Instance().getI(item));
		Assert.Equal(7, GameUtil.Instance().getJ(item));
		Assert.ThrowsAny<System.Exception>(() => GameUtil.Instance().getI(new GameObject("Player")));
	}

	[Fact]
	public void ParticlesGoToTheirSortingLayer()
	{
		GameObject root = new GameObject("fx"), child = new GameObject("spark"), grand = new GameObject("dust");
		child.transform.parent = root.transform;
		grand.transform.parent = child.transform;
		child.AddComponent<SpriteRenderer>();
		grand.AddComponent<SpriteRenderer>();
		// The grandchild shows that the layer and order reach below the direct children.
		Singleton.Instance().SortLayerParticles(root, "Effects", 12);
		Assert.Equal("Effects", grand.GetComponent<Renderer>().sortingLayerName);
		Assert.Equal(12, child.GetComponent<Renderer>().sortingOrder);
	}
}
