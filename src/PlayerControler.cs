/*
 * Drives the player on a grid board: EasyJoystick events steer it, wall collisions stop it, hazard
 * and pickup triggers kill it or apply bonuses, and InitBoom drops bombs. Its grid cell comes from
 * the PosBoom in posBoom, whose i and j pick the background cell, the map entry and the sorting
 * order. Much state is shared through static GameContext fields such as speedPlayer, isShield,
 * playerDie and numberInitBom. Movement input is ignored until needMove's 1.5 second delay ends.
 * The death coroutines destroy this object and hand respawn or game over to GameScreenControl and
 * GameMananger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerControler : MonoBehaviour {
	
	/// <summary>
	/// Stored in currentDirection; only a change between codes matters, since a changed code
	/// triggers the snap step instead of a move.
	/// </summary>
	private const int DIRECTION_UP = 0;
	private const int DIRECTION_DOWN = 1;
	private const int DIRECTION_LEFT = 2;
	private const int DIRECTION_RIGHT = 3;

	private Animator animPlayer;
	private float speed;

	private static PlayerControler mInstance = null;

	public GameObject boom;
	public GameObject boomSacNuoc;
	public PosBoom posBoom;
	public List<GameObject> TriggerList;
	public int key;
	public GameObject shield;
	public GameObject lblCoinBonus;
	public AudioClip clipTriggerItemBonus;

	/// <summary>
	/// Speed put back into GameContext.speedPlayer after a wall stop; the speed pickup raises it
	/// too.
	/// </summary>
	public float curSpeed;
	public int curNumberBoom;

	public static PlayerControler Instance
	{
		get {
			// Unity's == treats a destroyed component as null, so after the player is destroyed
			// and reborn the next access searches the scene again and finds the new instance.
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(PlayerControler)) as PlayerControler;
			}
			return mInstance;
		}
	}

	void Start () {
		TriggerList = new List<GameObject>();
		animPlayer = GetComponent<Animator>();
		// Every spawn unlocks input after 1.5 s and starts a 7 s shield at once.
		StartCoroutine(needMove());
		speed = GameContext.speedPlayer;
		curSpeed = speed;
		StartCoroutine(ProtectPlayer(7f));
		curNumberBoom = GameContext.numberInitBom;
		// Row used for sorting until the PosBoom trigger first reports a cell.
		posBoom.i = 1;
	}
	
	void Update () {
	}

	public IEnumerator ProtectPlayer(float second)
	{
		// If GameContext.isPause is true when the wait ends, the shield is switched on again for
		// another full period.
		do{
			GameContext.isShield = true;
			shield.SetActive(true);
			// One above the player's row order, so the shield draws over the player sprite, which
			// sits at order i.
			shield.GetComponent<SpriteRenderer>().sortingOrder = posBoom.i + 1;
			yield return new WaitForSeconds(second);
			GameContext.isShield = false;
			shield.SetActive(false);
		}while(GameContext.isPause);
	}

	public void StartProtectPlayer()
	{
		// Started by name so StopProtectPlayer can stop it. StopCoroutine(string) does not stop
		// the 7 second spawn shield's coroutine, which Start launches without a name.
		StartCoroutine("ProtectPlayer", 20f);
	}

	public void StopProtectPlayer()
	{
		StopCoroutine("ProtectPlayer");
		// The shared flag is cleared here because a stopped coroutine never reaches its own reset
		// lines.
		GameContext.isShield = false;
		shield.SetActive(false);
	}

	private bool _move = false;
	IEnumerator needMove()
	{
		yield return new WaitForSeconds(1.5f);
		_move = true;
	}
	
	void OnEnable()
	{
		// The joystick events are static, so handlers are removed in OnDisable and OnDestroy;
		// otherwise the events would keep calling this component after it is disabled or
		// destroyed.
		EasyJoystick.On_JoystickMoveStart += On_JoystickStart;
		EasyJoystick.On_JoystickMove += On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
	}
	
	void OnDisable()
	{
		EasyJoystick.On_JoystickMoveStart -= On_JoystickStart;
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
	}
	
	void OnDestroy()
	{
		EasyJoystick.On_JoystickMoveStart -= On_JoystickStart;
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
	}
	
	void On_JoystickStart(MovingJoystick move)
	{
	}

	private bool up,down,left,right;

	private int currentDirection;
	/// <summary>
	/// Angle ranges: up (-45, 45), right (45, 130), down beyond 130 or below -135, left (-135, -45). The first
	/// frame in a new direction only snaps to the cell centre and restores speed. Actual movement
	/// starts on the next frame.
	/// </summary>
	void On_JoystickMove(MovingJoystick move)
	{
		// Input is dropped during the start delay and once a death coroutine has set playerDie.
		if(_move && !GameContext.playerDie)
		{
			// isPlayerMoving is set only when numberItem() returns 1; On_JoystickMoveEnd always
			// clears it.
			if(GameScreenControl.Instance.numberItem() == 1)
			{
				GameContext.isPlayerMoving = true;
			}
			// Angles exactly at 45, 130, -45 or -135 fall in no range, so that frame neither snaps
			// nor moves.
			float angle = move.Axis2Angle(true);
			if(-45 < angle && angle < 45)
			{
				if(currentDirection != DIRECTION_UP)
				{
					currentDirection = DIRECTION_UP;
					// Snapping x to the cell centre aligns vertical movement with the column, e.g.
					// x 2.13 in a cell centred at 2.0 becomes 2.0. Restoring curSpeed is what
					// undoes the zero speed set by OnCollisionEnter.
					GameObject imageBG = GameScreenControl.Instance.GetObjectBG(posBoom.i, posBoom.j);
					transform.position = new Vector3(imageBG.transform.position.x, transform.position.y, 0);
					GameContext.speedPlayer = curSpeed;
				}else{
					MoveUp();
				}
			}
			if(45 < angle && angle < 130)
			{
				if(currentDirection != DIRECTION_RIGHT)
				{
					currentDirection = DIRECTION_RIGHT;
					GameObject imageBG = GameScreenControl.Instance.GetObjectBG(posBoom.i, posBoom.j);
					// Horizontal moves snap y instead, aligning with the row.
					transform.position = new Vector3(transform.position.x, imageBG.transform.position.y, 0);
					GameContext.speedPlayer = curSpeed;
				}else{
					MoveRight();
				}
			}
			if(130 < angle || angle < -135)
			{
				if(currentDirection != DIRECTION_DOWN)
				{
					currentDirection = DIRECTION_DOWN;
					GameObject imageBG = GameScreenControl.Instance.GetObjectBG(posBoom.i, posBoom.j);
					transform.position = new Vector3(imageBG.transform.position.x, transform.position.y, 0);
					GameContext.speedPlayer = curSpeed;
				}else{
					MoveDown();
				}
			}
			if(-135 < angle && angle < -45)
			{
				if(currentDirection != DIRECTION_LEFT)
				{
					currentDirection = DIRECTION_LEFT;
					GameObject imageBG = GameScreenControl.Instance.GetObjectBG(posBoom.i, posBoom.j);
					transform.position = new Vector3(transform.position.x, imageBG.transform.position.y, 0);
					GameContext.speedPlayer = curSpeed;
				}else{
					MoveLeft();
				}
			}
			
		}
	}

	private void MoveUp()
	{
		// Distance is speed times frame time, e.g. speed 2 at 0.02 s per frame moves 0.04 units.
		gameObject.transform.Translate(Vector3.up * Time.deltaTime * GameContext.speedPlayer);
		// Walking states are odd (1, 3, 5, 7); On_JoystickMoveEnd switches to the matching even
		// idle state (2, 4, 6, 8).
		animPlayer.SetInteger("StatePlayer", 7);
		up = true;
		left = right = down = false;

	}

	private void MoveDown()
	{	
		up = false;left = false;right = false;
		down = true;
		gameObject.transform.Translate(Vector3.down * Time.deltaTime * GameContext.speedPlayer);
		animPlayer.SetInteger("StatePlayer", 1);
	}

	private void MoveLeft()
	{
		
		up = false;left = true;right = false;down = false;
		gameObject.transform.Translate(Vector3.left * Time.deltaTime * GameContext.speedPlayer);
		animPlayer.SetInteger("StatePlayer", 3);
	}

	private void MoveRight()
	{
		up = false;left = false;right = true;down = false;
		gameObject.transform.Translate(Vector3.right * Time.deltaTime * GameContext.speedPlayer);
		animPlayer.SetInteger("StatePlayer", 5);
	}

	void On_JoystickMoveEnd(MovingJoystick move)
	{
		GameContext.isPlayerMoving = false;
		// The Move methods leave only one flag set. If input ends after only snap frames, no flag
		// is set and the animation is left as it is.
		if(up)
		{
			up = false;
			animPlayer.SetInteger("StatePlayer", 8);
		}else if(down)
		{
			down = false;
			animPlayer.SetInteger("StatePlayer", 2);
		}else if(right)
		{
			right = false;
			animPlayer.SetInteger("StatePlayer", 6);
		}else if(left)
		{
			left = false;
			animPlayer.SetInteger("StatePlayer", 4);
		}
	}

	private GameObject objTrigger;
	private GameObject objColl;


	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "background")
		{
			// Player sorting follows the row index, the same value used for bombs and the shield.
			gameObject.GetComponent<Renderer>().sortingOrder = posBoom.i; 
		}
		if(other.gameObject.tag == "nhanhbom" )
		{	
			// boomNo gates death from a "nhanhbom" trigger and is cleared at once, so further
			// triggers start no second PlayerDie; a shield, game over or win blocks death.
			if(GameContext.boomNo && !GameContext.isShield && !GameContext.gameOver && !GameContext.gameWin)
			{
				StartCoroutine(PlayerDie());
				GameContext.boomNo = false;
			}
			
		}else if(other.gameObject.tag == "Enemy")
		{
			// Only enemies whose MoveEnemy2.typeEnemy is 1 kill on contact; the enemy object must
			// carry MoveEnemy2.
			if(other.gameObject.GetComponent<MoveEnemy2>().typeEnemy == 1 && !GameContext.isShield && !GameContext.gameOver && !GameContext.gameWin)
			{
				StartCoroutine(PlayerDie2());
			}
		}else if(other.tag == "itembonus")
		{
			itemBonusType = other.gameObject.GetComponent<ItemBonus>().index;
			SoundManager.PlaySound(clipTriggerItemBonus);
			// The index is read before the pickup is destroyed, so the effect still runs.
			Destroy(other.gameObject);
			switch(itemBonusType)
			{
			case 3: //Tang so bom
				// Bomb count is capped at 5; curNumberBoom mirrors the new total.
				if(GameContext.numberInitBom < 5)
				{
					GameContext.numberInitBom++;
					StartCoroutine(ShopManager.Instance.showNotification(GameContext.infoBonusBom));
					curNumberBoom = GameContext.numberInitBom;
				}else{
					StartCoroutine(ShopManager.Instance.showNotification(GameContext.notifiMaxBom));
				}
				break;
			case 5:
				if(GameContext.typeBomPlayer < 5)
				{
					GameContext.typeBomPlayer ++;
					StartCoroutine(ShopManager.Instance.showNotification(GameContext.infoDrinkStrengh));
				}else{
					StartCoroutine(ShopManager.Instance.showNotification(GameContext.notifiMaxDrinkStrengh));	
				}
				break;
			case 1:
				// The check runs before adding, so with max 2.5 a speed of 2.4 becomes 2.66.
				if(GameContext.speedPlayer < GameContext.maxSpeedPlayer)
				{
					GameContext.speedPlayer += 0.26f;
					// curSpeed follows so later wall stops restore the raised speed.
					curSpeed = GameContext.speedPlayer;
					StartCoroutine(ShopManager.Instance.showNotification(GameContext.infoBonusSpeed));
				}else{
					StartCoroutine(ShopManager.Instance.showNotification(GameContext.notifiMaxSpeed));
				}
				
				break;
			case 2:
				// With remote bombs already on, the item is consumed with no notification.
				if(!GameContext.isRemoteBomb)
				{
					ShopManager.Instance.ActiveRemoteBomb();
					StartCoroutine(ShopManager.Instance.showNotification(GameContext.infoRemoteBomb));

				}
				break;
			case 6:
				AddCoinBonus(300);
				break;
			case 8:
				AddCoinBonus(200);
				
				break;	
			case 4:
				AddCoinBonus(100);
				break;
			case 7:
				GameScreenControl.Instance.totalTime += 60;
				StartCoroutine(ShopManager.Instance.showNotification(GameContext.infoExtraTime));
				break;
			case 10:

				// While any shield is active, including the spawn shield, the item is used up
				// without effect.
				if(!GameContext.isShield)
				{
					StartProtectPlayer();
					StartCoroutine(ShopManager.Instance.showNotification(GameContext.infoShield));
				}
				break;
			case 9:
				// Accepted while the life count is 4 or fewer.
				if(GameContext.NUMBER_LIVES_PLAYER <= 4)
				{
					GameScreenControl.Instance.addLives();
					StartCoroutine(ShopManager.Instance.showNotification(GameContext.infoLife));
				}else{
					StartCoroutine(ShopManager.Instance.showNotification(GameContext.notifiMaxLife));

				}
				break;
			}
		}
	}

	void AddCoinBonus(int value)
	{
		ShopManager.Instance.AddCoin(value);

		// Floating label at the player's position showing e.g. "+300".
		GameObject objCoin = Instantiate(lblCoinBonus, transform.position, Quaternion.identity) as GameObject;
		objCoin.GetComponent<TextMesh>().text = "+" + value;
	}

	private int itemBonusType;
	void OnCollisionEnter(Collision coll)
	{
		if(coll.gameObject.tag == "itemmap" || coll.gameObject.tag == "undestroy")
		{
			// On_JoystickMove restores curSpeed only on the first frame of a new direction, so
			// pushing on in the same direction keeps the player stopped.
			if(GameContext.speedPlayer != 0)
			{
				isCollItem = true;
			}

			if(isCollItem)
			{
				GameContext.speedPlayer = 0;
			}
		}
	}

	private bool isCollItem;
	void OnCollisionExit(Collision coll)
	{
		if(coll.gameObject.tag == "itemmap" || coll.gameObject.tag == "undestroy" )
		{
			// isCollItem is cleared only if speed is still zero on exit.
			if(GameContext.speedPlayer == 0)
			{
				isCollItem = false;
			}
		}
	}

	void OnTriggerStay(Collider other)
	{
	}

	private GameObject bom;
	public void InitBoom() {
		// A bomb is placed only when the map value at the player's cell equals one of arrItemBG;
		// break stops after the first match whether or not a bomb was placed.
		foreach(int itemID in GameContext.arrItemBG)
		{
			int index = GameContext.mapLevel[GameContext.curLevelMap, posBoom.i, posBoom.j];
			if(index == itemID)
			{
				// numberInitBom counts the bombs left to place and drops by one per bomb.
				if(GameContext.numberInitBom != 0)
				{
					bom = Instantiate(boom, posBoom.BoomPosition().transform.position, Quaternion.identity) as GameObject;
					GameContext.boomNo = false;
					// getI and getJ parse names in this form: "BoomPlayer 3 5" gives 3 and 5.
					bom.name = "BoomPlayer " + posBoom.i + " " + posBoom.j;
					GameContext.SetValueMatrix( GameContext.curLevelMap, posBoom.i, posBoom.j, 36);
					bom.GetComponent<SpriteRenderer>().sortingOrder = posBoom.i;
					GameContext.numberInitBom --;
				}
				break;
			}
		}
	}

	public IEnumerator PlayerDie()
	{
		GameContext.playerDie = true;
		animPlayer.SetInteger("StatePlayer", 9);
		// The bubble spawns 0.25 units above the player and is parented so it follows the player.
		GameObject bomsacnuoc = Instantiate(boomSacNuoc, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.25f, 0), Quaternion.identity) as GameObject;
		bomsacnuoc.transform.parent = gameObject.transform;
		iTween.FadeTo(bomsacnuoc , iTween.Hash("alpha", 200, "time", 2f, "delay", 2f));
		Animator animBom = bomsacnuoc.GetComponent<Animator>();
		// Waits of 2.5, 0.2 and 0.9 s mean the player is destroyed 3.6 s after death begins.
		yield return new WaitForSeconds(2.5f);
		animBom.SetInteger("StateBoom", 2);

		animPlayer.SetInteger("StatePlayer", 10);
		yield return new WaitForSeconds(0.2f);
		Destroy(bomsacnuoc);
		yield return new WaitForSeconds(0.9f);
		// Destroy takes effect at the end of the frame, so the code below still runs in this step.
		Destroy(gameObject);
		// With lives left, GameScreenControl respawns the player unless the game is over. With
		// none, the first death shows the invite dialog and sets isShowDialogInvite; a later one
		// ends the game, sets each "Enemy" animator to state 9 and shows game over.
		if(GameContext.NUMBER_LIVES_PLAYER > 0)
		{
			if(!GameContext.gameOver)
			{
				GameScreenControl.Instance.ReBornPlayer();
			}
		}else{
			if(!GameContext.gameWin)
			{
				if(!GameContext.isShowDialogInvite)
				{
					GameMananger.Instance.ShowDialogInviteFB();
					GameContext.isShowDialogInvite = true;
				}else{
					GameContext.gameOver = true;
					GameObject[] ens = GameObject.FindGameObjectsWithTag("Enemy");
					foreach(GameObject enemy in ens)
					{
						enemy.GetComponent<Animator>().SetInteger("StateEnemy", 9);
					}

					GameMananger.Instance.ShowDialogGameOver();
				}
			}
			
		}
	}


	/// <summary>
	/// Enemy-contact death without the bubble, destroyed 1 s after it starts. Unlike PlayerDie it
	/// leaves isShowDialogInvite unchanged and checks gameWin only before game over.
	/// </summary>
	public IEnumerator PlayerDie2()
	{
		GameContext.playerDie = true;
		animPlayer.SetInteger("StatePlayer", 9);				

		yield return new WaitForSeconds(0.8f);
		animPlayer.SetInteger("StatePlayer", 10);
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
		if(GameContext.NUMBER_LIVES_PLAYER > 0)
		{
			if(!GameContext.gameOver)
			{
				GameScreenControl.Instance.ReBornPlayer();
			}
		}else{

			if(!GameContext.isShowDialogInvite)
			{
				GameMananger.Instance.ShowDialogInviteFB();
			}else{
				if(!GameContext.gameWin)
				{
					GameContext.gameOver = true;
					GameObject[] ens = GameObject.FindGameObjectsWithTag("Enemy");
					foreach(GameObject enemy in ens)
					{
						enemy.GetComponent<Animator>().SetInteger("StateEnemy", 9);
					}
					GameMananger.Instance.ShowDialogGameOver();
				}
			}

		}
	}

	private int getI(GameObject obj)
	{
				// Expects "word i j"; int.Parse or the index throws if the name has fewer parts or
				// no number there.
				return int.Parse(obj.name.Split(' ')[1]);
	}

	private int getJ(GameObject obj)
	{
				return int.Parse(obj.name.Split(' ')[2]);
	}
}
