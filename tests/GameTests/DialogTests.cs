/*
 * Loads the main game scene and drives it with scripted commands to check the in-game dialogs: the
 * invite reward, cancelling or declining an invite, pausing with Escape, replaying after a win or
 * a loss, and moving on or quitting. Each test starts through Play, then forces or reads the
 * shared static state on GameContext and GameScreenControl.Instance and checks labels and objects
 * found by name.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// The invite (J11), pause (J12) and leaving or playing again (J13).
public class DialogTests : GameTest
{
	/// <summary>
	/// Reads the text of the UILabel on the object found under that name, so a missing object or
	/// label fails the test.
	/// </summary>
	static string Label(string name) { return Find(name).GetComponent<UILabel>().text; }

	void Play() { Load("MainGame"); Do("wait 2.6"); }

	[Fact]
	public void AcceptedInviteAddsSixtySeconds()
	{
		Play();
		Facebook.FB.Friends.AddRange(new[] { "Ann", "Bob" });
		Do("button GameMananger.ShowDialogInviteFB");
		// Read after the dialog has opened, so only the accepted invite should add to it;
		// precision 0 compares the two times rounded to whole seconds.
		float time = GameScreenControl.Instance.totalTime;
		Do("button GameMananger.InviteOK", "wait 0.3");
		Assert.Null(Find("DialogInviteFB"));
		Assert.Equal(time + 60, GameScreenControl.Instance.totalTime, 0);
		Assert.Equal(GameContext.infoExtraTime, Label("notification"));
	}

	[Fact]
	public void CancelledInviteClosesWithoutRewardAndDecliningEndsTheGame()
	{
		Play();
		float time = GameScreenControl.Instance.totalTime;
		// The cancel step comes between opening the dialog and pressing OK, so OK meets a
		// cancelled invite: the dialog still closes, but no time is added, and after 0.3 s the
		// clock is below the value read before.
		Do("button GameMananger.ShowDialogInviteFB", "cancel", "button GameMananger.InviteOK", "wait 0.3");
		Assert.Null(Find("DialogInviteFB"));
		Assert.True(GameScreenControl.Instance.totalTime < time);
		Assert.False(GameContext.gameOver);
		// Declining the invite, unlike cancelling it, ends the game and opens the game-over
		// dialog.
		Do("button GameMananger.ShowDialogInviteFB", "button GameMananger.InviteCancel", "wait 0.3");
		Assert.True(GameContext.gameOver);
		Assert.NotNull(Find("DialogGameOver"));
	}

	[Fact]
	public void EscapePausesClockAndEnemiesAndResumeSetsOffTheBombs()
	{
		Play();
		Do("button GameMananger.SpawnBomb", "key Escape");
		Assert.NotNull(Find("DialogPause"));
		Assert.True(GameContext.isPause);
		string clock = Label("textTime");
		// The clock text and an enemy position, both taken during the pause, must be the same
		// after one more second.
		Vector3 enemy = Find("Enemy3(Clone)").transform.position;
		Do("wait 1");
		Assert.Equal(clock, Label("textTime"));
		Assert.Equal(enemy, Find("Enemy3(Clone)").transform.position);
		// The bomb dropped just before the pause must outlast the paused second, then be gone 0.2
		// s after Resume.
		Assert.NotNull(Find("BoomPlayer 1 1"));
		Do("button GameMananger.Resume", "wait 0.2");
		Assert.Null(Find("DialogPause"));
		Assert.Null(Find("BoomPlayer 1 1"));
		Assert.False(BannerView.Last.IsShown);
		Assert.False(GameContext.isPause);
	}

	[Fact]
	public void ReplayAfterAWinKeepsThePlayerAndRestoresTheLevel()
	{
		Play();
		// Walk, drop a bomb, walk back and wait for the blast, which must clear the layer-0 cell 1
		// 5 to 0.
		Do("joystick 90 1.5", "button GameMananger.SpawnBomb", "joystick -90 0.8", "wait 1.5");
		Assert.Equal(0, GameContext.mapLevel[0, 1, 5]);
		// A bomb type of 3 is set and a win is forced by leaving one enemy and taking it away, so
		// the replay can be checked to keep the type and restore cell 1 5 to 1.
		GameContext.typeBomPlayer = 3;
		GameContext.numberEnemy = 1;
		GameScreenControl.Instance.minusEnemy();
		Do("button GameMananger.RePlay", "wait 1.1");
		Assert.Equal(1, GameContext.mapLevel[0, 1, 5]);
		Assert.NotNull(Find("item 1 5"));
		Assert.Equal(3, GameContext.typeBomPlayer);
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.False(GameContext.gameWin);
	}

	[Fact]
	public void ReplayAfterGameOverOrFromPauseResetsThePlayer()
	{
		Play();
		GameContext.typeBomPlayer = 3;
		// After game over, the replay resets the bomb type from 3 back to 1 and shows both enemies
		// again as 2/2.
		Do("button GameMananger.ShowDialogGameOver", "button GameMananger.RePlay", "wait 1.1");
		Assert.Equal(1, GameContext.typeBomPlayer);
		Assert.Equal("2/2", Label("numberEnemyText"));

		Do("wait 1.5");
		GameContext.typeBomPlayer = 3;
		// Lives are set to 1 before replaying from the pause, yet the label must read 2, so this
		// replay path resets the lives too.
		GameContext.NUMBER_LIVES_PLAYER = 1;
		Do("key Escape", "button GameMananger.RePlay", "wait 1.1");
		Assert.Equal(1, GameContext.typeBomPlayer);
		Assert.Equal("2", Label("livesText"));
		Assert.False(GameContext.isPause);
	}

	[Fact]
	public void NextLevelQuitAndMenuLoadTheirScenes()
	{
		Play();
		// A win is forced the same way as above, so ButtonNext can be checked to raise curLevelMap
		// from 0 to 1 and to rebuild MainGame with a map 7 13 tile.
		GameContext.numberEnemy = 1;
		GameScreenControl.Instance.minusEnemy();
		Do("click ButtonNext", "wait 1.1");
		Assert.Equal(1, GameContext.curLevelMap);
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.NotNull(Find("map 7 13"));
		Do("button GameMananger.Quit");
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal(2, GameContext.NUMBER_LIVES_PLAYER);
	}
}
