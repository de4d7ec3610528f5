/*
 * Plays level 1 of MainGame with typed commands, timed waits and direct writes to GameContext
 * statics. It checks the scene through object names such as "map i j", "item i j" and "BoomPlayer
 * i j", and the level grid through Cell. Most steps depend on the timing the class comment gives:
 * Play ends at 2.6 s, when the joystick works but the spawn shield still holds, so tests that need
 * the player hurt wait past 8 s first. Flags such as numberInitBom, isShowDialog and playerDie are
 * set and cleared within a test to open or close one branch at a time.
 */
using System.Collections;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// A level of "MainGame" played through the example's scene and commands (J1 to J13).
// Level 1: the player starts on map 1 1, an item on 1 5, Enemy4 on 1 9 and Enemy3 on 5 9; 2 enemies give 180 s.
public class PlayTests : GameTest
{
	/// <summary>
	/// Grid value of the current level at row i, column j; bombs and blasts change it during play.
	/// </summary>
	static int Cell(int i, int j) { return GameContext.mapLevel[GameContext.curLevelMap, i, j]; }
	static PlayerControler Player { get { return PlayerControler.Instance; } }
	/// <summary>
	/// Throws if the named object is absent, which is why the shield test checks for the
	/// notification first.
	/// </summary>
	static string Label(string name) { return Find(name).GetComponent<UILabel>().text; }
	static Vector3 At(string name) { return Find(name).transform.position; }

	// The player comes 1 s in and takes the joystick 1.5 s later; its spawn shield lasts until about 8 s.
	void Play() { Load("MainGame"); Do("wait 2.6"); }

	// Holds an enemy still on a cell (beside the player's bomb as it goes off, or on the player).
	static void PutInBlast(GameObject enemy, string cell)
	{
		// With its controller off, the enemy stops moving on its own and stays on the cell it is
		// put on.
		enemy.GetComponent<EnemyControler>().enabled = false;
		enemy.transform.position = At(cell);
	}

	[Fact]
	public void LevelStartsWithPlayerEnemiesLivesAndClock()
	{
		Load("MainGame");
		// At 0.9 s the player has not spawned; by 1.1 s it stands on map 1 1.
		Do("wait 0.9");
		Assert.Null(PlayerControler.Instance);
		Do("wait 0.2");
		Assert.Equal(At("map 1 1"), Player.transform.position);
		Assert.Equal(At("map 1 9"), At("Enemy4(Clone)"));
		Assert.Equal(At("map 5 9"), At("Enemy3(Clone)"));
		Assert.Equal("tag itemmap", "tag " + Find("item 1 5").tag);
		Assert.Equal("undestroy", Find("undestroy 0 0").tag);
		Assert.Equal("background", Find("map 1 5").tag);
		Assert.Equal("2", Label("livesText"));
		Assert.Equal("2/2", Label("numberEnemyText"));
		// By 1.6 s the 180 s clock shows 02:59.
		Do("wait 0.5");
		Assert.Equal("02:59", Label("textTime"));
	}

	[Fact]
	public void ClockTurnsRedThenOffersTheInviteOnceThenGameOver()
	{
		Play();
		GameScreenControl gsc = GameScreenControl.Instance;
		// 10.01 s minus the 0.1 s wait leaves 9.91 s, shown as 00:09, so the seconds are cut, not
		// rounded.
		gsc.totalTime = 10.01f;
		Do("wait 0.1");
		Assert.Equal("00:09", Label("textTime"));
		Assert.Equal(Color.red, Find("textTime").GetComponent<UILabel>().color);
		Assert.True(Find("textTime").GetComponent<TweenAlpha>().enabled && Find("textTime").GetComponent<TweenScale>().enabled);
		// Running out of time opens the invite dialog with the time title and not the game-over
		// dialog.
		Do("wait 10");
		Assert.NotNull(Find("DialogInviteFB"));
		Assert.Equal(GameContext.titleDialogInviteFB_time, Label("lblDialogInviteFB"));
		Assert.Null(Find("DialogGameOver"));
		// After cancel and InviteOK the invite closes and the game-over dialog appears, with
		// gameOver set.
		Do("cancel", "button GameMananger.InviteOK", "wait 0.5");
		Assert.Null(Find("DialogInviteFB"));
		Assert.NotNull(Find("DialogGameOver"));
		Assert.True(GameContext.gameOver);
	}

	[Fact]
	public void JoystickMovesThePlayerAlongTheGridAndItemsStopIt()
	{
		Load("MainGame");
		// At 1.1 s the player exists but does not follow the joystick; 1.2 s later, joystick 90
		// moves it along x only.
		Do("wait 1.1", "joystick 90 0.3");
		Assert.Equal(At("map 1 1"), Player.transform.position);
		Do("wait 1.2", "joystick 90 0.3");
		Vector3 p = Player.transform.position;
		Assert.True(p.x > At("map 1 1").x + 0.4f && p.y == At("map 1 1").y);
		Assert.Equal(6, Player.GetComponent<Animator>().GetInteger("StatePlayer"));
		// Holding for 2 s more leaves posBoom on 1 4 and the player over 0.44 units short of the
		// item on 1 5.
		Do("joystick 90 2");
		Assert.Equal("posboom 1 4", Player.posBoom.name);
		Assert.True(Player.transform.position.x < At("item 1 5").x - 0.44f);
		// After the last direction, -90, StatePlayer reads 4.
		Do("joystick 180 0.2", "joystick -90 0.1");
		Assert.Equal(4, Player.GetComponent<Animator>().GetInteger("StatePlayer"));
	}

	[Fact]
	public void BombLandsOnThePlayersCellOnlyWhenAllowed()
	{
		Play();
		// The bomb sits on the player's cell, writes 36 into the grid there and takes
		// numberInitBom from 1 to 0.
		Do("button GameMananger.SpawnBomb");
		Assert.Equal(At("map 1 1"), At("BoomPlayer 1 1"));
		Assert.Equal(36, Cell(1, 1));
		Assert.Equal(0, GameContext.numberInitBom);
		GameContext.numberInitBom = 2;
		// Even with two bombs allowed, a second drop on the same cell adds no bomb.
		Do("button GameMananger.SpawnBomb");
		Assert.Single(GameObject.FindGameObjectsWithTag("boom"));
		Do("joystick 90 0.4");
		// While a dialog shows, neither the button nor a tap on ButtonBoom drops a bomb, and
		// neither does the button while playerDie is set.
		GameContext.isShowDialog = true;
		Do("button GameMananger.SpawnBomb", "tap ButtonBoom");
		GameContext.isShowDialog = false;
		GameContext.playerDie = true;
		Do("button GameMananger.SpawnBomb");
		GameContext.playerDie = false;
		Assert.Single(GameObject.FindGameObjectsWithTag("boom"));
		// With both flags cleared, a tap on the new cell drops the second bomb; with numberInitBom
		// at 0 no third one appears.
		Do("tap ButtonBoom");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("boom").Length);
		GameContext.numberInitBom = 0;
		Do("tap ButtonBoom");
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("boom").Length);
	}

	[Fact]
	public void TouchOnTheBombButtonDropsABomb()
	{
		Play();
		GUITexture button = Find("ButtonBoom").GetComponent<GUITexture>();
		Rect r = button.pixelInset;
		// The touch is placed at the centre of the button's pixelInset; one frame is enough to
		// drop the bomb.
		Input.SetTouches(new Touch { position = new Vector2(r.x + r.width / 2, r.y + r.height / 2), phase = TouchPhase.Began });
		Engine.Frame();
		Assert.NotNull(Find("BoomPlayer 1 1"));
	}

	[Fact]
	public void BlastDestroysTheItemInReachAndTheBombComesBack()
	{
		Play();
		// The player walks to 1 4, drops a bomb there and walks back left; 1.2 s later nhanhbom
		// pieces exist and map 1 3 is still there.
		Do("joystick 90 1.5", "button GameMananger.SpawnBomb", "joystick -90 0.8", "wait 1.2");
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("nhanhbom"));
		Assert.NotNull(Find("map 1 3"));
		// 0.5 s later the blast is over: the item on 1 5 and the bomb are gone, both cells read 0,
		// and the bomb count and curNumberBoom are back to 1.
		Do("wait 0.5");
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("nhanhbom"), a => a.transform.position == At("map 1 4"));
		Assert.Null(Find("item 1 5"));
		Assert.Null(Find("BoomPlayer 1 4"));
		Assert.Equal(0, Cell(1, 5));
		Assert.Equal(0, Cell(1, 4));
		Assert.Equal(1, GameContext.numberInitBom);
		Assert.Equal(1, Player.curNumberBoom);
	}

	[Fact]
	public void RemoteBombWaitsForTheRemote()
	{
		Play();
		// With the remote active, the bomb still lies after 3 s and goes off only when RemoteBomb
		// is pressed.
		ShopManager.Instance.ActiveRemoteBomb();
		Assert.NotNull(Find("btnRemoteBomb"));
		Do("button GameMananger.SpawnBomb", "wait 3");
		Assert.NotNull(Find("BoomPlayer 1 1"));
		Do("button GameMananger.RemoteBomb");
		Assert.Null(Find("BoomPlayer 1 1"));
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("nhanhbom"));
	}

	[Fact]
	public void BlastKillsThePlayerWhoRespawnsShieldedWithOneLifeLess()
	{
		Play();
		// 2.6 + 5.5 s puts play past the spawn shield, so the player's own bomb on 1 1 kills it
		// (StatePlayer 9).
		Do("wait 5.5", "button GameMananger.SpawnBomb", "wait 2.1");
		Assert.True(GameContext.playerDie);
		Assert.Equal(9, Player.GetComponent<Animator>().GetInteger("StatePlayer"));
		// 3.6 s later the player is back on 1 1 with one life less and a new shield, which is gone
		// 7.1 s after that.
		Do("wait 3.6");
		Assert.False(GameContext.playerDie);
		Assert.Equal(At("map 1 1"), Player.transform.position);
		Assert.Equal("1", Label("livesText"));
		Assert.True(GameContext.isShield);
		Do("wait 7.1");
		Assert.False(GameContext.isShield);
	}

	[Fact]
	public void EnemyTouchWithNoLivesLeftOffersTheInviteOnceThenGameOver()
	{
		Play();
		// 8.1 s in, the spawn shield is over, and with no lives left the enemy's touch offers the
		// invite.
		Do("wait 5.5");
		GameContext.NUMBER_LIVES_PLAYER = 0;
		GameObject enemy = Find("Enemy3(Clone)");
		PutInBlast(enemy, "map 1 1");
		Do("wait 1.1");
		Assert.NotNull(Find("DialogInviteFB"));
		Assert.Equal(GameContext.titleDialogInviteFB_life, Label("lblDialogInviteFB"));
		// InviteOK shows infoLife and puts the player back on 1 1 without adding to the life
		// count.
		Do("button GameMananger.InviteOK", "wait 0.3");
		Assert.Equal(GameContext.infoLife, Label("notification"));
		Assert.Equal(At("map 1 1"), Player.transform.position);
		Assert.Equal(0, GameContext.NUMBER_LIVES_PLAYER);
		// After the new shield ends, the enemy is put on 1 3 for a frame and then on the player
		// again; this time no invite appears, the game ends and the enemy's StateEnemy is 9.
		Do("wait 7.2");
		Assert.False(GameContext.gameOver);
		PutInBlast(enemy, "map 1 3");
		Do("wait 0.1");
		PutInBlast(enemy, "map 1 1");
		Do("wait 1.1");
		Assert.Null(Find("DialogInviteFB"));
		Assert.True(GameContext.gameOver);
		Assert.NotNull(Find("DialogGameOver"));
		Assert.Equal(9, enemy.GetComponent<Animator>().GetInteger("StateEnemy"));
	}

	[Fact]
	public void LastEnemyKilledWinsWithStarsCoinsAndAds()
	{
		Play();
		// The bomb on 1 1 hits Enemy4 held on 1 2; the counter drops to 1/2 and the enemy is
		// removed 0.5 s later.
		Do("button GameMananger.SpawnBomb");
		PutInBlast(Find("Enemy4(Clone)"), "map 1 2");
		Do("wait 2.1");
		Assert.Equal("1/2", Label("numberEnemyText"));
		Do("wait 0.5");
		Assert.Null(Find("Enemy4(Clone)"));
		// A second bomb, dropped on 1 3, still lies at the win.
		GameContext.numberInitBom = 2;
		Do("button GameMananger.SpawnBomb", "joystick 90 0.4", "button GameMananger.SpawnBomb");
		// Enemy3 held on 2 1 is caught by the blast from 1 1, the last enemy, so the level is won.
		PutInBlast(Find("Enemy3(Clone)"), "map 2 1");
		Do("wait 1.7");
		Assert.True(GameContext.gameWin);
		Assert.NotNull(Find("BoomPlayer 1 3"));
		Assert.Equal("0/2", Label("numberEnemyText"));
		// The win unlocks level 2, saves 3 stars for level 1, plays a one-shot sound, shows the
		// interstitial once and keeps the banner shown.
		Assert.Equal(2, PlayerPrefs.GetInt("MaxLevelUnlock"));
		Assert.Equal(3, PlayerPrefs.GetInt("StarLevel1"));
		Assert.NotNull(Find("DialogGameWin"));
		Assert.NotNull(Find("One shot audio"));
		Assert.Equal(1, InterstitialAd.Last.ShownCount);
		Assert.True(BannerView.Last.IsShown);
		// The carried bomb count equals curNumberBoom and stays the same while the leftover bomb
		// is removed.
		Assert.Equal(Player.curNumberBoom, GameContext.numberInitBom);
		int carried = GameContext.numberInitBom;
		// Stars are filled in over time: at first only star1 has its child, and star3 gets one 1.7
		// s later.
		Assert.Equal(1, Find("star1").transform.childCount);
		Assert.Equal(0, Find("star3").transform.childCount);
		Do("wait 1.7");
		Assert.Equal(1, Find("star3").transform.childCount);
		Assert.Null(Find("BoomPlayer 1 3"));
		Assert.Equal(carried, GameContext.numberInitBom);
		Do("wait 2");
		int coins = PlayerPrefs.GetInt("TotalCoin");
		Assert.InRange(coins, 500, 699);
		Assert.Equal("+ " + coins, Label("lblCoinBonus"));
	}

	[Theory]
	[InlineData(0.6f, 3, 500)]
	[InlineData(0.59f, 2, 400)]
	[InlineData(0.29f, 1, 300)]
	public void StarsFollowTheTimeLeft(float share, int stars, int coinsFrom)
	{
		Play();
		GameScreenControl gsc = GameScreenControl.Instance;
		// Time left as a share of _time: 0.6 gives 3 stars and coins from 500, 0.59 gives 2 from
		// 400, and 0.29 gives 1 from 300.
		gsc.totalTime = gsc._time * share;
		// minusEnemy on the last enemy ends the level as a win at once.
		GameContext.numberEnemy = 1;
		gsc.minusEnemy();
		Do("wait 3");
		Assert.Equal(stars, PlayerPrefs.GetInt("StarLevel1"));
		// With 3 stars the coins may range over 200 values, otherwise over 100.
		Assert.InRange(PlayerPrefs.GetInt("TotalCoin"), coinsFrom, coinsFrom + (stars == 3 ? 199 : 99));
		Assert.Equal(stars > 1 ? 1 : 0, Find("star2").transform.childCount);
	}

	/// <summary>
	/// Spawns the bomb prefab's bonus with the given index on the player; after one frame it must
	/// be gone, that is, picked up.
	/// </summary>
	void Bonus(int index)
	{
		GameObject prefab = Player.boom.GetComponent<BoomPlayer>().itemBonus;
		GameObject bonus = (GameObject)Object.Instantiate(prefab, Player.transform.position, Quaternion.identity);
		bonus.GetComponent<ItemBonus>().index = index;
		Engine.Frame();
		Assert.Null(Find(bonus.name));
	}

	[Fact]
	public void BonusesGiveTheirEffectUpToTheirCaps()
	{
		Play();
		Bonus(1);
		// The speed bonus gives 2.26; at 3 the speed stays and the max-speed notice shows.
		Assert.Equal(2.26f, GameContext.speedPlayer, 3);
		Assert.Equal(GameContext.infoBonusSpeed, Label("notification"));
		GameContext.speedPlayer = 3f;
		Bonus(1);
		Assert.Equal(3f, GameContext.speedPlayer);
		Assert.Equal(GameContext.notifiMaxSpeed, Label("notification"));
		Do("wait 1.3");
		Bonus(2);
		Assert.True(GameContext.isRemoteBomb);
		// The remote-bomb notice is checked only after 1 s more.
		Do("wait 1");
		Assert.Equal(GameContext.infoRemoteBomb, Label("notification"));
		// Index 3 raises both bomb counts to 2; at 5 the count stays and the max-bomb notice
		// shows.
		Bonus(3);
		Assert.Equal(2, GameContext.numberInitBom);
		Assert.Equal(2, Player.curNumberBoom);
		GameContext.numberInitBom = 5;
		Bonus(3);
		Assert.Equal(5, GameContext.numberInitBom);
		Assert.Equal(GameContext.notifiMaxBom, Label("notification"));
		// Indices 4, 6 and 8 give 100, 200 and 300 coins, 600 in all, each with its own TextMesh.
		Bonus(4); Bonus(6); Bonus(8);
		Assert.Equal(600, PlayerPrefs.GetInt("TotalCoin"));
		Assert.Equal(new[] { "+100", "+200", "+300" }, Object.FindObjectsOfType<TextMesh>().Select(t => t.text).OrderBy(t => t));
		// Index 5 sets typeBomPlayer to 2 but leaves a value of 5 alone.
		Bonus(5);
		Assert.Equal(2, GameContext.typeBomPlayer);
		GameContext.typeBomPlayer = 5;
		Bonus(5);
		Assert.Equal(5, GameContext.typeBomPlayer);
		float time = GameScreenControl.Instance.totalTime;
		// Index 7 adds 60 s; the clock has also run for one frame, hence the minus deltaTime.
		Bonus(7);
		Assert.Equal(time + 60 - Time.deltaTime, GameScreenControl.Instance.totalTime, 2);
		// Index 9 adds a life, from 2 to 3, but leaves 5 unchanged with the max-life notice.
		Bonus(9);
		Assert.Equal("3", Label("livesText"));
		GameContext.NUMBER_LIVES_PLAYER = 5;
		Bonus(9);
		Assert.Equal(5, GameContext.NUMBER_LIVES_PLAYER);
		Assert.Equal(GameContext.notifiMaxLife, Label("notification"));
	}

	[Fact]
	public void ShieldBonusLastsTwentySecondsAndNotOverAnotherShield()
	{
		Play();
		// Stopped enemies cannot reach the player during the long waits.
		foreach (EnemyControler enemy in Object.FindObjectsOfType<EnemyControler>())
			enemy.enabled = false;
		// Taken during the spawn shield, the bonus shows no shield notice, and at 8.1 s no shield
		// is left.
		Bonus(10);
		Assert.NotEqual(GameContext.infoShield, Find("notification") ? Label("notification") : "");
		Do("wait 5.5");
		Assert.False(GameContext.isShield);
		// Taken with no shield on, it lasts between 19.9 and 20.1 s.
		Bonus(10);
		Assert.True(GameContext.isShield);
		Assert.Equal(GameContext.infoShield, Label("notification"));
		Do("wait 19.9");
		Assert.True(GameContext.isShield);
		Do("wait 0.2");
		Assert.False(GameContext.isShield);
		Bonus(10);
		// StopProtectPlayer clears both the flag and the shield object.
		Player.StopProtectPlayer();
		Assert.False(GameContext.isShield || Player.shield.activeSelf);
	}
}
