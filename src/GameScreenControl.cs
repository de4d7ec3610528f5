/*
 * Builds and runs a level from GameContext.mapLevel for the level index captured when the
 * component is created. Grid cells are found as scene objects named "map i j", "item i j" or
 * "undestroy i j". After a 1 s delay the player and enemies are spawned, and the countdown is set
 * from the enemy count. Update then runs the countdown until timeout opens the invite dialog and,
 * on a second timeout, game over. minusEnemy tracks kills; the last kill records the unlock and
 * star rating, then opens the win dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameScreenControl : MonoBehaviour
{

    public UILabel livesText;
    public UILabel numberEnemyText;
    public UILabel textTime;

    public GameObject Player;
    private GameObject posPlayer;
    public GameObject Enemy2;
    public GameObject Enemy3;
    public GameObject Enemy4;
    public GameObject Enemy5;
    public GameObject Boss;

    private int numberLivesPlayer;
    public List<GameObject> listItemBG;
    public List<GameObject> listItemCanDestroy;

    public List<GameObject> listAllItem;

    private static GameScreenControl mInstance;
    private GameObject posBoss;

    private int numberEnemy;
    /// <summary>
    /// Read once when the component is created. A later change to GameContext.curLevelMap takes
    /// effect only after the scene reloads.
    /// </summary>
    int curLevel = GameContext.curLevelMap;

    private Camera mainCamera;
    /// <summary>
    /// totalTime is the number of seconds left. It stays 1 until InitEnemy sets the real value, and
    /// _time keeps that starting value for the star rating.
    /// </summary>
    public float totalTime = 1f;
    public float _time;
    private int maxLevelUnlock;
    private TweenAlpha ta;
    private TweenScale ts;
    private bool needUpdate;
    private FollowPlayer fp;
    private float currTime;
    public static GameScreenControl Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = (GameScreenControl)FindObjectOfType(typeof(GameScreenControl));
            }
            return mInstance;
        }
    }
    // Use this for initialization
    void Start()
    {
        // GameContext is reset before reading the map. Player and enemies are spawned 1 s later,
        // and isStartGame is set only in InitEnemy, so the clock cannot tick before the enemies
        // exist.
        GameContext.reset();
        GetListItemMap();

        numberLivesPlayer = GameContext.NUMBER_LIVES_PLAYER;

        livesText.text = string.Empty + numberLivesPlayer;

        Invoke("InitPlayer", 1f);
        Invoke("InitEnemy", 1f);

        maxLevelUnlock = PlayerPrefs.GetInt("MaxLevelUnlock");

        ta = textTime.GetComponent<TweenAlpha>();
        ts = textTime.GetComponent<TweenScale>();
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown runs only after the start and while no end state, dialog or pause is
        // active.
        if (GameContext.isStartGame && !(GameContext.gameOver || GameContext.gameWin) && !GameContext.isShowDialog && !GameContext.isPause)
        {
            SetMinusTime();
        }
    }

	/// <summary>
	/// For 75.4 s left, (int)75.4 is 75, so the label shows 01:15. The cast binds before / and %,
	/// so both use whole seconds.
	/// </summary>
	public void SetMinusTime()
	{
		if (totalTime >= 0)
		{
			totalTime -= Time.deltaTime;

			int totMin = (int)totalTime / 60;
			int totSec = (int)totalTime % 60;

			string mn = totMin < 10 ? "0" + totMin : string.Empty + totMin;
			string sc = totSec < 10 ? "0" + totSec : string.Empty + totSec;

			textTime.text = mn + ":" + sc;

			// Below 10 s the tweens are switched on and the text turns red. At 10 s or more they
			// are switched off and the alpha tween restarts from 1.
			if (totalTime < 10)
			{
				ta.enabled = true;
				ts.enabled = true;
				textTime.color = Color.red;
			}
			else
			{
				ta.enabled = false;
				ts.enabled = false;
				ta.from = 1f;
				textTime.color = Color.white;
			}
		}
		else if (totalTime <= 0)
		{
            // Reached on every frame after the clock passes zero. The first timeout shows the
            // invite dialog, whose pause stops these calls. A later timeout, once play resumes,
            // shows game over.
            if (!GameContext.isShowDialogInvite)
            {
                GameMananger.Instance.ShowDialogInviteFB();
            }
            else if (!GameContext.gameWin)
            {
                GameMananger.Instance.ShowDialogGameOver();
            }
		}
	}

    public int numberItem()
    {
        // One more than the number of objects tagged itemmap.
        return GameObject.FindGameObjectsWithTag("itemmap").Length + 1;
    }

    private void InitPlayer()
    {
        ItemMap.numberItem++;
        // Spawns at the "map 1 1" cell and points the camera's follower at the player.
        // ReBornPlayer reuses posPlayer and fp and needs both to be set here.
        posPlayer = GameObject.Find("map 1 1");

        if (posPlayer)
        {
            GameObject obj = Instantiate(Player, posPlayer.transform.position, Quaternion.identity) as GameObject;
            fp = GameObject.Find("Main Camera").GetComponent<FollowPlayer>();
            fp.player = obj.transform;
        }
    }

    private GameObject _posEnemy, _posEnemy2, _posEnemy3, _posEnemy4;
    private List<GameObject> posEnemy, posEnemy2, posEnemy3, posEnemy4;

    private void InitEnemy()
    {
        posEnemy = new List<GameObject>();
        posEnemy2 = new List<GameObject>();
        posEnemy3 = new List<GameObject>();
        posEnemy4 = new List<GameObject>();

        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                // Cell codes map to prefabs as follows: 101 to Enemy3, 102 to Enemy4, 103 to
                // Enemy5 and 104 to Enemy2. Each enemy is placed at its cell's x and y with z set
                // to 0.
                if (GameContext.mapLevel[curLevel, i, j] == 101)
                {
                    _posEnemy = GetObjectBG(i, j);
                    posEnemy.Add(_posEnemy);
                }
                else if (GameContext.mapLevel[curLevel, i, j] == 102)
                {
                    _posEnemy2 = GetObjectBG(i, j);
                    posEnemy2.Add(_posEnemy2);
                }
                else if (GameContext.mapLevel[curLevel, i, j] == 103)
                {
                    _posEnemy3 = GetObjectBG(i, j);
                    posEnemy3.Add(_posEnemy3);
                }
                else if (GameContext.mapLevel[curLevel, i, j] == 104)
                {
                    _posEnemy4 = GetObjectBG(i, j);
                    posEnemy4.Add(_posEnemy4);
                }
            }
        }
        
        
        if (posEnemy.Count > 0)
        {
            for (int i = 0; i < posEnemy.Count; i++)
            {
                Instantiate(Enemy3, new Vector3(posEnemy[i].transform.position.x, posEnemy[i].transform.position.y, 0), Quaternion.identity);
            }
        }

        if (posEnemy2.Count > 0)
        {
            for (int i = 0; i < posEnemy2.Count; i++)
            {
                Instantiate(Enemy4, new Vector3(posEnemy2[i].transform.position.x, posEnemy2[i].transform.position.y, 0), Quaternion.identity);
            }
        }

        if (posEnemy3.Count > 0)
        {
            for (int i = 0; i < posEnemy3.Count; i++)
            {
                Instantiate(Enemy5, new Vector3(posEnemy3[i].transform.position.x, posEnemy3[i].transform.position.y, 0), Quaternion.identity);
            }
        }

        if (posEnemy4.Count > 0)
        {
            for (int i = 0; i < posEnemy4.Count; i++)
            {
                Instantiate(Enemy2, new Vector3(posEnemy4[i].transform.position.x, posEnemy4[i].transform.position.y, 0), Quaternion.identity);
            }
        }

        GameContext.numberEnemy = posEnemy.Count + posEnemy2.Count + posEnemy3.Count + posEnemy4.Count;
        numberEnemy = GameContext.numberEnemy;
		// Both counts are equal here, so the label starts as "n/n". minusEnemy later lowers only
		// the left number.
		numberEnemyText.text = GameContext.numberEnemy + "/" + numberEnemy;

		// The level gets 90 s per enemy, capped at 720 s. For example, 5 enemies give 450 s, and
		// 10 enemies give 900 s, cut to 720.
		totalTime = numberEnemy * 90;
        if (totalTime > 720)
            totalTime = 720;

        GameContext.isStartGame = true;
		_time = totalTime;
    }

    private void InitBoss()
    {
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                if (GameContext.mapLevel[curLevel, i, j] == 200)
                {
                    posBoss = GameObject.Find("map " + i + " " + j);
                    // break leaves only the inner loop. A 200 cell in a later row therefore
                    // replaces posBoss.
                    break;
                }
            }
        }

        if (posBoss)
        {
            Instantiate(this.Boss, posBoss.transform.position, Quaternion.identity);
        }
    }

    public void ReBornPlayer()
    {
        // The player respawns at the start cell and one life is taken. Remote bombs are switched
        // off and the player state is reset.
        GameObject obj = Instantiate(Player, posPlayer.transform.position, Quaternion.identity) as GameObject;
        minusNumber(livesText);
        GameContext.playerDie = false;

        fp.player = obj.transform;
        mainCamera = Camera.main;
        // The camera jumps to the origin at z -10.
        mainCamera.gameObject.transform.position = new Vector3(0, 0, -10);
        ShopManager.Instance.DeactivateRemoteBomb();
        GameContext.resetPlayer();
    }

    public void addLives()
    {
        // The lives count is kept in GameContext, not in numberLivesPlayer, and the label shows
        // that count.
        GameContext.NUMBER_LIVES_PLAYER++;
        livesText.text = string.Empty + GameContext.NUMBER_LIVES_PLAYER;
    }

    public void addTime(float number)
    {
        // The clock may already be below zero. For -0.02 s, adding 60 gives 59.98 s and the
        // countdown resumes.
        totalTime += number;
    }

    private void minusNumber(UILabel textMesh)
    {
        GameContext.NUMBER_LIVES_PLAYER--;
        textMesh.text = string.Empty + GameContext.NUMBER_LIVES_PLAYER;

    }

    public void minusEnemy()
    {
        // Guards against going below zero and against counting kills after the game has ended.
        if (GameContext.numberEnemy != 0 && !GameContext.gameWin && !GameContext.gameOver)
        {
            GameContext.numberEnemy--;
            numberEnemyText.text = GameContext.numberEnemy + "/" + numberEnemy;

            // On the last kill, the unlock is saved before SetStarLevel, which writes the rating
            // and then opens the win dialog.
            if (GameContext.numberEnemy == 0)
            {
                GameContext.gameWin = true;
                SetMaxLevelUnlock();
                SetStarLevel();
            }
        }
    }

	private void SetStarLevel()
	{
		int star = curLevel + 1;

		// With _time 270 the thresholds are 162 and 81. For example, 170 s left gives 3 stars, 100
		// s gives 2 and 50 s gives 1.
		if (totalTime >= _time * 0.6)
		{
			PlayerPrefs.SetInt("StarLevel" + star, 3);
		}
		else if (totalTime < _time * 0.6 && totalTime >= _time * 0.3)
		{
			PlayerPrefs.SetInt("StarLevel" + star, 2);
		}
		else if (totalTime < _time * 0.3)
		{
			PlayerPrefs.SetInt("StarLevel" + star, 1);
		}

        GameMananger.Instance.ShowDialogGameWin();
	}

	private void SetMaxLevelUnlock()
	{
		int level = curLevel + 1;

		// Level 2 is stored as level 3. If the saved maximum is 3 or less, 4 is saved; a maximum
		// of 5 stays unchanged.
		if (maxLevelUnlock <= level)
		{
			PlayerPrefs.SetInt("MaxLevelUnlock", level+1);
		}
	}

    public void GetListItemMap()
    {
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                // Adds the "map i j" object for each cell whose code is in arrItemBG. The Contains
                // check prevents duplicates when a code is listed twice. A null result from Find
                // may be added once.
                foreach (int item in GameContext.arrItemBG)
                {
                    if (GameContext.mapLevel[curLevel, i, j] == item)
                    {
                        string s = "map " + i + " " + j;
                        GameObject obj = GameObject.Find(s);
                        if (!listItemBG.Contains(obj))
                        {
                            listItemBG.Add(obj);
                        }
                    }
                }
            }
        }
    }

    public void GetListAllItem()
    {
        // Rebuilt from scratch on each call. Each category uses its own name prefix, and
        // GetObject, GetObjectCanDestroy and GetObject2 search this list.
        listAllItem = new List<GameObject>();
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                foreach (int item in GameContext.arrItemBG)
                {
                    if (GameContext.mapLevel[curLevel, i, j] == item)
                    {
                        string s = "map " + i + " " + j;
                        GameObject obj = GameObject.Find(s);
                        if (!listAllItem.Contains(obj))
                        {
                            listAllItem.Add(obj);
                        }
                    }
                }
                foreach (int item in GameContext.arrItemCanDestroy)
                {
                    if (GameContext.mapLevel[curLevel, i, j] == item)
                    {
                        string s = "item " + i + " " + j;
                        GameObject obj = GameObject.Find(s);
                        if (!listAllItem.Contains(obj))
                        {
                            listAllItem.Add(obj);
                        }
                    }
                }
                foreach (int item in GameContext.arrItemUndestroy)
                {
                    if (GameContext.mapLevel[curLevel, i, j] == item)
                    {
                        string s = "undestroy " + i + " " + j;
                        GameObject obj = GameObject.Find(s);
                        if (!listAllItem.Contains(obj))
                        {
                            listAllItem.Add(obj);
                        }
                    }
                }
            }
        }
    }


    public void GetListItemCandestroy()
    {
        listItemCanDestroy = new List<GameObject>();
        // The new list is replaced at once by every object tagged itemmap.
        listItemCanDestroy = GameObject.FindGameObjectsWithTag("itemmap").ToList();
    }

    GameObject objBG;
    public GameObject GetObjectBG(int i, int j)
    {
        string name = "map " + i + " " + j;
        // Returns the Find result directly. The result is null when no object has that name.
        objBG = GameObject.Find(name);
        if (objBG)
        {
            return objBG;
        }
        return null;
    }

    GameObject objMap;
    public GameObject GetObject(int i, int j)
    {
        string name = "map " + i + " " + j;
        objMap = null;
        // Checks only the "map" prefix. The loop does not break, so the last match wins.
        foreach (GameObject item in listAllItem)
        {
            if (item.name.Equals(name))
            {
                objMap = item;
            }
        }
        return objMap;
    }

    GameObject objCandestroy;
    public GameObject GetObjectCanDestroy(int i, int j)
    {
        string name = "item " + i + " " + j;
        objCandestroy = null;
        // Same search as GetObject, but for the "item i j" name.
        foreach (GameObject item in listAllItem)
        {
            if (item.name.Equals(name))
            {
                objCandestroy = item;
            }
        }
        return objCandestroy;
    }


    GameObject itemMap;
    public GameObject GetObject2(int i, int j)
    {
        itemMap = null;
        foreach (GameObject item in listAllItem)
        {
            // Parses the coordinates from each name, so all three prefixes match, and the first
            // match is returned. A name without two numeric parts after the prefix makes the
            // parsing throw.
            int _i = GameUtil.Instance().getI(item);
            int _j = GameUtil.Instance().getJ(item);

            if (_i == i && _j == j)
            {
                itemMap = item;
                break;
            }
        }
        return itemMap;
    }
}
