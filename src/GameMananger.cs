/*
 * Runs the level's dialogs and audio toggles. Opening or closing the win, game-over, pause and
 * invite dialogs switches the fade overlay, the joystick and the GameContext pause flags that
 * other scripts check. A win reads the star count saved for the level, reveals star effects 0.8 s
 * apart, and awards a random coin bonus that counts up on a label. Replay, next level and exit
 * first copy the current grid back into GameContext.mapLevel and then load a scene. Sound and
 * music on/off states are kept in PlayerPrefs and mirrored by two counters and the button sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameMananger : MonoBehaviour
{
    public GameObject DialogGameWin;
    public GameObject DialogGameOver;
    public GameObject DialogPause;
    public GameObject DialogInviteFB;
    public GameObject joystick;

    public static GameMananger mInstance;

    /// <summary>
    /// Star slots under the win dialog, filled in Start. The SpawnStar methods read indexes 0 to 2,
    /// so the dialog needs all three children.
    /// </summary>
    private List<GameObject> listStar;
    public GameObject fade;
    public GameObject star1;
    public GameObject star2;
    public UILabel lblCoinBonus;
    public UILabel lblDialogInviteFB;
    /// <summary>
    /// Toggle counters. A value of 1 means off and 0 means on. The change methods step them to 1 or
    /// 2, and 2 is folded back to 0.
    /// </summary>
    private int coundMusic, coundSound;
    public GameObject bgInfoGame, btnFB, btnPause, btnShop;

    /// <summary>
    /// Lazy lookup. When mInstance is null, the scene is searched with FindObjectOfType. The result
    /// is null if no GameMananger exists.
    /// </summary>
    public static GameMananger Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = (GameMananger)FindObjectOfType(typeof(GameMananger));
            }
            return mInstance;
        }
    }
    void Awake()
    {
    }

    int numberStar;
    int stateSound, stateMusic;
    public UISprite spriteSound, spriteMusic;
    public AudioClip clipWin, clipLose;

    // Use this for initialization
    void Start()
    {
        listStar = new List<GameObject>();
        // Children are collected in hierarchy order, so listStar[0..2] follows the order of the
        // children, not their names.
        foreach (Transform t in DialogGameWin.transform)
        {
            if (t.name == "star1" || t.name == "star2" || t.name == "star3")
            {
                listStar.Add(t.gameObject);
            }
        }

        // setSound also calls SoundConfig, which applies the saved state to the button volumes as
        // the level starts.
        setMusic();
        setSound();
    }

    /// <summary>
    /// number is the bonus currently shown on the label, and coinBonus is its target, set by
    /// whichever SpawnStar method matches numberStar.
    /// </summary>
    private float number;
    private int coinBonus;
    private System.Collections.IEnumerator corountine;
    /// <summary>
    /// Raises the shown bonus by one each call and cancels its own InvokeRepeating once it reaches
    /// the target. With coinBonus 350, number goes 1, 2, …, 350, and the next call finds 350 &lt;=
    /// 349 false and stops.
    /// </summary>
    void countCoinBonus()
    {
        if (number <= coinBonus - 1)
        {
            number++;
            lblCoinBonus.text = "+ "+number;
        }
        else
        {
            CancelInvoke("countCoinBonus");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held. The isPause guard in ShowDialogPause
        // keeps the dialog from reopening while it is up.
        if (Input.GetKey(KeyCode.Escape))
        {
            ShowDialogPause();
        }
    }

    /// <summary>
    /// Reveals the stars one after another, 0.8 s apart. Each SpawnStar method decides for itself
    /// whether its star shows and whether it pays the bonus.
    /// </summary>
    IEnumerator spawStar()
    {
        SpawnStar1();
        yield return new WaitForSeconds(.8f);
        SpawnStar2();
        yield return new WaitForSeconds(.8f);
        SpawnStar3();
    }

    /// <summary>
    /// Moves the HUD items to fixed local heights. The z value comes from this object's world
    /// position.
    /// </summary>
    private void ChangePos()
    {
        bgInfoGame.transform.localPosition = new Vector3(bgInfoGame.transform.localPosition.x, 213, this.transform.position.z);
        btnFB.transform.localPosition = new Vector3(btnFB.transform.localPosition.x, 216, this.transform.position.z);
        btnPause.transform.localPosition = new Vector3(btnPause.transform.localPosition.x, 216, this.transform.position.z);

        btnShop.transform.localPosition = new Vector3(btnShop.transform.localPosition.x, 205, this.transform.position.z);
    }

    /// <summary>
    /// The first star effect is spawned on every win. The bonus is paid here only when exactly one
    /// star was earned.
    /// </summary>
    private void SpawnStar1()
    {
        GameObject itemEffect = Instantiate(star1, listStar[0].transform.position,
        Quaternion.identity) as GameObject;
        itemEffect.transform.parent = listStar[0].transform;

        if (numberStar == 1)
        {
            // The integer Random.Range excludes its upper bound, so the bonus is 300 to 399. It is
            // added to the shop balance at once, while the label counts up.
            coinBonus = Random.Range(300, 400);
            ShopManager.Instance.AddCoin(coinBonus);
            InvokeRepeating("countCoinBonus", 0.1f, .001f);
        }
    }

    private void SpawnStar2()
    {
        // The second star shows for two or three stars, but it pays the bonus only when exactly
        // two were earned, 400 to 499.
        if (numberStar >= 2)
        {
            GameObject itemEffect = Instantiate(star2, listStar[1].transform.position,
            Quaternion.identity) as GameObject;
            itemEffect.transform.parent = listStar[1].transform;


            if (numberStar == 2)
            {
                coinBonus = Random.Range(400, 500);
                ShopManager.Instance.AddCoin(coinBonus);
                InvokeRepeating("countCoinBonus", 0.1f, .001f);
            }

        }
    }

    private void SpawnStar3()
    {
        // Three stars pay 500 to 699. The third slot reuses the star1 effect prefab.
        if (numberStar == 3)
        {
            coinBonus = Random.Range(500, 700);
            GameObject itemEffect = Instantiate(star1, listStar[2].transform.position,
            Quaternion.identity) as GameObject;
            itemEffect.transform.parent = listStar[2].transform;
            ShopManager.Instance.AddCoin(coinBonus);
            InvokeRepeating("countCoinBonus", 0.1f, .001f);

        }
    }

    /// <summary>
    /// Called from SetStarLevel once the last enemy dies, after the star count has already been
    /// written to PlayerPrefs.
    /// </summary>
    public void ShowDialogGameWin()
    {

        fade.SetActive(true);
        joystick.SetActive(false);
        GameUtil.Instance().ShowDialog(DialogGameWin);

        int level = GameContext.curLevelMap + 1;
        // The key matches SetStarLevel's "StarLevel" + (curLevel + 1). A missing key reads 0,
        // which still shows the first star effect but pays no bonus.
        numberStar = PlayerPrefs.GetInt("StarLevel" + level);
        Debug.Log("number star: " + numberStar);

        StartCoroutine(spawStar());

        MuteMusic();

        SoundManager.PlaySound(clipWin);
        SoundManager.SoundConfig();

        // Stores the player's current bomb count in GameContext.
        GameContext.numberInitBom = PlayerControler.Instance.curNumberBoom;
        ShowAdmob.Instance.ShowInterstitial2();
        ShowAdmob.Instance.showBanner();
    }

    /// <summary>
    /// Shown when the countdown first runs out. Setting isShowDialogInvite makes the next timeout
    /// go to game over, and ShowDialog sets isPause, so the countdown stops while the dialog is
    /// open.
    /// </summary>
    public void ShowDialogInviteFB()
    {
        GameUtil.Instance().ShowDialog(DialogInviteFB);
        GameContext.isShowDialogInvite = true;

        fade.SetActive(true);
        joystick.SetActive(false);
        GameContext.isPause = true;

        // With no lives left, the offer text is about a life; otherwise it is about extra time.
        // InviteFriendSuccess makes the same choice.
        if (GameContext.NUMBER_LIVES_PLAYER == 0)
            lblDialogInviteFB.text = GameContext.titleDialogInviteFB_life;
        else
            lblDialogInviteFB.text = GameContext.titleDialogInviteFB_time;
    }

    public void InviteOK()
    {
        // The outcome arrives in callBackInviteFriend, which closes the dialog whatever the
        // result.
        BPSocial.Instance.InviteFriend(new FacebookActionFinishCallabck(callBackInviteFriend));
      
    }

    /// <summary>
    /// Declining goes straight to game over, without waiting for another countdown tick.
    /// </summary>
    public void InviteCancel()
    {
        GameContext.isPause = false;
        StartCoroutine(GameUtil.Instance().HideDialog(DialogInviteFB));
        ShowDialogGameOver();
    }

    private void callBackInviteFriend(ActionFacebook action, ActionState state)
    {
        fade.SetActive(false);
        GameContext.isPause = false;
        StartCoroutine(GameUtil.Instance().HideDialog(DialogInviteFB));
        joystick.SetActive(true);

        // The dialog closes and play resumes on any outcome. If the clock is still out, the next
        // countdown tick shows game over.
        if (action == ActionFacebook.InviteFriend && state == ActionState.Success)
        {
            InviteFriendSuccess();
        }
    }

    /// <summary>
    /// With 0 lives, addLives raises the count to 1 and ReBornPlayer's minusNumber brings it back
    /// to 0 while respawning the player. Otherwise 60 s are added to the clock.
    /// </summary>
    void InviteFriendSuccess()
    {
        if (GameContext.NUMBER_LIVES_PLAYER == 0)
        {
            GameScreenControl.Instance.addLives();
            StartCoroutine(ShopManager.Instance.showNotification(GameContext.infoLife));
            GameScreenControl.Instance.ReBornPlayer();
        }
        else
        {
            GameScreenControl.Instance.addTime(60);
            StartCoroutine(ShopManager.Instance.showNotification(GameContext.infoExtraTime));
        }
    }

    /// <summary>
    /// Resume runs first to clear the pause state and start hiding the pause dialog. Fade and
    /// joystick are then set again for the game-over dialog. Lives are reset to 2 for the next
    /// attempt.
    /// </summary>
    public void ShowDialogGameOver()
    {
        Resume();
        GameContext.gameOver = true;

        fade.SetActive(true);
        joystick.SetActive(false);
        GameUtil.Instance().ShowDialog(DialogGameOver);

        MuteMusic();

        SoundManager.PlaySound(clipLose);
        SoundManager.SoundConfig();
        GameContext.NUMBER_LIVES_PLAYER = 2;

        ShowAdmob.Instance.ShowInterstitial2();
        ShowAdmob.Instance.showBanner();
    }


    public void ShowDialogPause()
    {
        // Pausing is refused while any dialog is up or the game has ended, so Escape cannot stack
        // a pause dialog over a win, game-over or invite dialog.
        if (!GameContext.gameOver && !GameContext.gameWin && !GameContext.isShowDialog && !GameContext.isPause)
        {
            GameContext.isPause = true;
            fade.SetActive(true);
            joystick.SetActive(false);
            GameUtil.Instance().ShowDialog(DialogPause);

            SoundManager.SoundConfig();

            // Stops every coroutine started on this component. That includes spawStar and any
            // HideDialog begun here, which leaves such a dialog active.
            StopAllCoroutines();

            ShowAdmob.Instance.ShowInterstitial2();
            ShowAdmob.Instance.showBanner();
        }
    }

    /// <summary>
    /// HideDialog clears isPause again after its 0.1 s wait, whatever this method sets now.
    /// </summary>
    public void Resume()
    {
        fade.SetActive(false);
        joystick.SetActive(true);
        StartCoroutine(GameUtil.Instance().HideDialog(DialogPause));
        GameContext.isPause = false;
        BomNo();

        ShowAdmob.Instance.hideBanner();
    }

    public void BomNo()
    {
        // Calls BomNo on every BoomPlayer in the scene. The loop simply does nothing when none
        // exist.
        BoomPlayer[] itemBomB = FindObjectsOfType<BoomPlayer>();
        if (itemBomB.Length > 0)
            foreach (BoomPlayer item in itemBomB)
            {
                item.BomNo();
            }
    }

    public void Quit()
    {
        BackToLevelScreen();
    }

    public void NextLevel()
    {
        // The grid is saved before curLevelMap is raised, so it goes into the slot of the level
        // just finished.
        SetLevelMap();
        GameContext.curLevelMap++;
        Application.LoadLevel("MainGame");
        DialogGameWin.SetActive(false);
        ShowAdmob.Instance.hideBanner();
    }

    /// <summary>
    /// Picks the branch from the end state. A win reloads without resetting the player, and game
    /// over and pause reset it first. If no branch matches, only the banner is hidden.
    /// </summary>
    public void RePlay()
    {
        if (GameContext.gameWin && !GameContext.gameOver)
        {
            DialogGameWin.SetActive(false);
            SetLevelMap();
            Application.LoadLevel("MainGame");
        }
        else if (GameContext.gameOver && !GameContext.gameWin)
        {
            DialogGameOver.SetActive(false);

            GameContext.resetPlayer();
            SetLevelMap();

            Application.LoadLevel("MainGame");
        }
        else if (GameContext.isPause && !GameContext.gameWin && !GameContext.gameOver)
        {
            StartCoroutine(GameUtil.Instance().HideDialog(DialogPause));
            GameContext.resetPlayer();

            SetLevelMap();
            // Pause replay restores 2 lives here. The game-over path already restored them in
            // ShowDialogGameOver.
            GameContext.NUMBER_LIVES_PLAYER = 2;
            Application.LoadLevel("MainGame");
        }

        ShowAdmob.Instance.hideBanner();
    }

    public void BackToMenu()
    {
        // Same sequence as BackToLevelScreen, but it loads the Home scene and leaves the banner
        // alone.
        SetLevelMap();
        Application.LoadLevel("Home");
        GameContext.reset();
        GameContext.resetPlayer();
        BackgroundMusic.Instance.setMusic();

        GameContext.NUMBER_LIVES_PLAYER = 2;
    }

    public void BackToLevelScreen()
    {
        // Saves the grid, loads the level-select scene, and clears game and player state along
        // with the lives count.
        SetLevelMap();
        Application.LoadLevel("Level");
        GameContext.reset();
        GameContext.resetPlayer();
        BackgroundMusic.Instance.setMusic();

        GameContext.NUMBER_LIVES_PLAYER = 2;
        ShowAdmob.Instance.showBanner();
    }

    private void setSound()
    {
        // An unset key reads 0, which is neither SOUND_OFF nor SOUND_ON. The counter then stays 0
        // and the sprite keeps its scene value, so the first toggle turns sound off.
        stateSound = PlayerPrefs.GetInt("StateSound");
        SoundManager.SoundConfig();
        if (stateSound == SoundManager.SOUND_OFF)
        {
            coundSound = 1;
            spriteSound.spriteName = "off sound";
        }
        else if (stateSound == SoundManager.SOUND_ON)
        {
            coundSound = 0;
            spriteSound.spriteName = "on sound";
        }
    }

    private void setMusic()
    {
        // Same mapping as setSound, but it also pauses or plays the AudioSource on this object.
        stateMusic = PlayerPrefs.GetInt("StateMusic");

        if (stateMusic == SoundManager.SOUND_OFF)
        {
            coundMusic = 1;
            Debug.Log("Music is Disable");
             spriteMusic.spriteName = "off music";
            MuteMusic();
        }
        else if (stateMusic == SoundManager.SOUND_ON)
        {
            coundMusic = 0;
            Debug.Log("Music is Enable");
            PlayMusic();
            spriteMusic.spriteName = "on music";
        }
    }

    public void changeSound()
    {
        // From 0 the counter becomes 1, which saves off. From 1 it becomes 2, which saves on and
        // resets it to 0.
        coundSound++;
        if (coundSound == 1)
        {
            spriteSound.spriteName = "off sound";
            Debug.Log("Disable sound");
            PlayerPrefs.SetInt("StateSound", SoundManager.SOUND_OFF);
            SoundManager.SoundConfig();
        }
        else if (coundSound == 2)
        {
            coundSound = 0;
            Debug.Log("Enable sound");
            spriteSound.spriteName = "on sound";
            PlayerPrefs.SetInt("StateSound", SoundManager.SOUND_ON);
            SoundManager.SoundConfig();
        }
    }

    public void changeMusic()
    {
        // Same two-step cycle as changeSound, pausing or starting the music instead of updating
        // button volumes.
        coundMusic++;
        if (coundMusic == 1)
        {
            Debug.Log("Disable music");
            spriteMusic.spriteName = "off music";
            PlayerPrefs.SetInt("StateMusic", SoundManager.SOUND_OFF);
            MuteMusic();
        }
        else if (coundMusic == 2)
        {
            Debug.Log("Enable music");
            coundMusic = 0;
            spriteMusic.spriteName = "on music";
            PlayerPrefs.SetInt("StateMusic", SoundManager.SOUND_ON);

            PlayMusic();
        }
    }

    AudioSource _as;
    public void MuteMusic()
    {
        // The AudioSource is fetched again on every call, so this object must carry one.
        _as = gameObject.GetComponent<AudioSource>();
        _as.Pause();
    }

    public void PlayMusic()
    {
        _as = gameObject.GetComponent<AudioSource>();
        _as.Play();
    }

    void SetLevelMap()
    {
        // Copies DrawMap's current matrix into GameContext.mapLevel at curLevelMap. InitEnemy and
        // GetListItemMap read that array when MainGame loads again.
        for (int i = 0; i < GameContext.maxI; i++)
        {
            for (int j = 0; j < GameContext.maxJ; j++)
            {
                GameContext.mapLevel[GameContext.curLevelMap, i, j] = DrawMap.Instance.matrixCurLevel[i, j];
            }
        }
    }

    public void RemoteBomb()
    {
        BomNo();
    }

    public void SpawnBomb()
    {
        // Bombs are placed only while the player is alive and no dialog is shown.
        if (!GameContext.playerDie && !GameContext.isShowDialog)
        {
            PlayerControler.Instance.InitBoom();
        }
    }

}
