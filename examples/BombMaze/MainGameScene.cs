using UnityEngine;

// The scene "MainGame" as its scene and prefab files would hold it, built in code (the art is blank).
public static class MainGameScene
{
	public static void Build()
	{
		// Prefabs.
		GameObject tile = Thing(Engine.Prefab("Tile"), "background", 0.5f, true);
		tile.AddComponent<ItemMap>().index = 1;
		GameObject item = Thing(Engine.Prefab("Item"), "itemmap", 0.5f, false);
		item.AddComponent<ItemMap>().index = 2;
		GameObject block = Thing(Engine.Prefab("Block"), "undestroy", 0.5f, false);
		block.AddComponent<ItemMap>().index = 3;

		GameObject arm = Thing(Engine.Prefab("nhanhbom"), "nhanhbom", 0.4f, true);
		arm.AddComponent<nhanhbom>();
		GameObject bonus = Thing(Engine.Prefab("ItemBonus"), "itembonus", 0.4f, true);
		bonus.AddComponent<ItemBonus>();

		GameObject boom = Thing(Engine.Prefab("BoomPlayer"), "boom", 0.4f, true);
		BoomPlayer boomPlayer = boom.AddComponent<BoomPlayer>();
		boomPlayer.nhanhbom = arm;
		boomPlayer.itemBonus = bonus;
		GameObject boomEnemy = Thing(Engine.Prefab("BomEnemy"), "boom", 0.4f, true);
		BoomEnemy be = boomEnemy.AddComponent<BoomEnemy>();
		be.nhanhbom = arm;
		be.itemBonus = bonus;

		GameObject player = Thing(Engine.Prefab("Player"), "Player", 0.4f, false);
		player.AddComponent<Animator>();
		player.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
		PlayerControler pc = player.AddComponent<PlayerControler>();
		GameObject posBoom = Thing(Child("posboom 1 1", player.transform, true), "Untagged", 0.05f, true);
		pc.posBoom = posBoom.AddComponent<PosBoom>();
		pc.shield = Child("shield", player.transform, true);
		pc.shield.AddComponent<SpriteRenderer>();
		pc.boom = boom;
		pc.boomSacNuoc = Engine.Prefab("boomSacNuoc");
		pc.boomSacNuoc.AddComponent<Animator>();
		pc.boomSacNuoc.AddComponent<SpriteRenderer>();
		pc.lblCoinBonus = Engine.Prefab("lblCoinBonus");
		pc.lblCoinBonus.AddComponent<TextMesh>();
		pc.clipTriggerItemBonus = new AudioClip();

		// Enemy2..Enemy5, keys 1..4.
		GameObject[] enemies = new GameObject[4];
		for (int k = 0; k < 4; k++)
		{
			GameObject enemy = enemies[k] = Thing(Engine.Prefab("Enemy" + (k + 2)), "Enemy", 0.3f, true);
			enemy.AddComponent<Animator>();
			EnemyControler ec = enemy.AddComponent<EnemyControler>();
			ec.key = k + 1;
			ec.boom = boomEnemy;
			ec.needMove = true;
			enemy.AddComponent<MoveEnemy2>().typeEnemy = 1;
		}

		// The scene.
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5;
		cam.AddComponent<FollowPlayer>();

		// DrawMap lays the level in its Awake, so its prefabs are set before it wakes, and it wakes before
		// GameScreenControl is made (that reads curLevelMap, which DrawMap sets for the editor's map).
		GameObject map = new GameObject("DrawMap");
		map.SetActive(false);
		DrawMap draw = map.AddComponent<DrawMap>();
		draw.tile = tile;
		draw.item = item;
		draw.block = block;
		map.SetActive(true);

		// The UI moves with the camera, in front of the map.
		Transform ui = Child("UI Root", cam.transform).transform;
		ui.localPosition = new Vector3(0, 0, 5);

		GameObject game = new GameObject("GameScreenControl");
		GameScreenControl gsc = game.AddComponent<GameScreenControl>();
		gsc.livesText = Label("livesText", ui);
		gsc.numberEnemyText = Label("numberEnemyText", ui);
		gsc.textTime = Label("textTime", ui);
		gsc.textTime.gameObject.AddComponent<TweenAlpha>().enabled = false;
		gsc.textTime.gameObject.AddComponent<TweenScale>().enabled = false;
		gsc.Player = player;
		gsc.Enemy2 = enemies[0];
		gsc.Enemy3 = enemies[1];
		gsc.Enemy4 = enemies[2];
		gsc.Enemy5 = enemies[3];

		GameObject managerObj = Music("GameMananger");
		GameMananger gm = managerObj.AddComponent<GameMananger>();
		gm.DialogGameWin = Child("DialogGameWin", ui);
		for (int s = 1; s <= 3; s++)
			Child("star" + s, gm.DialogGameWin.transform).transform.localPosition = new Vector3(s - 2, 1, 0);
		gm.lblCoinBonus = Label("lblCoinBonus", gm.DialogGameWin.transform);
		GameObject next = Child("ButtonNext", gm.DialogGameWin.transform);
		next.transform.localPosition = new Vector3(0, -1, 0);
		next.AddComponent<BoxCollider>().isTrigger = true;
		next.AddComponent<ButtonScript>();
		gm.DialogGameOver = Child("DialogGameOver", ui);
		gm.DialogPause = Child("DialogPause", ui);
		gm.spriteSound = Sprite("spriteSound", gm.DialogPause.transform);
		gm.spriteMusic = Sprite("spriteMusic", gm.DialogPause.transform);
		gm.DialogInviteFB = Child("DialogInviteFB", ui);
		gm.lblDialogInviteFB = Label("lblDialogInviteFB", gm.DialogInviteFB.transform);
		gm.fade = Child("fade", ui);
		gm.joystick = Child("joystick", ui);
		gm.joystick.AddComponent<EasyJoystick>();
		gm.bgInfoGame = Sprite("bgInfoGame", ui).gameObject;
		gm.btnFB = Sprite("btnFB", ui).gameObject;
		gm.btnPause = Sprite("btnPause", ui).gameObject;
		gm.btnPause.AddComponent<UIPlaySound>();
		gm.btnShop = Sprite("btnShop", ui).gameObject;
		gm.btnShop.AddComponent<UIPlaySound>();
		gm.spriteSound.gameObject.AddComponent<UIPlaySound>();
		gm.clipWin = new AudioClip();
		gm.clipLose = new AudioClip();
		gm.star1 = Engine.Prefab("star1");
		gm.star1.AddComponent<SpriteRenderer>();
		gm.star2 = Engine.Prefab("star2");
		gm.star2.AddComponent<SpriteRenderer>();
		foreach (GameObject dialog in new[] { gm.DialogGameWin, gm.DialogGameOver, gm.DialogPause, gm.DialogInviteFB, gm.fade })
			dialog.SetActive(false);

		ShopManager shop = new GameObject("ShopManager").AddComponent<ShopManager>();
		shop.notification = Label("notification", ui);
		shop.notification.gameObject.SetActive(false);
		shop.btnRemoteBomb = Sprite("btnRemoteBomb", ui).gameObject;
		shop.btnRemoteBomb.SetActive(false);

		ShowAdmob ads = new GameObject("ShowAdmob").AddComponent<ShowAdmob>();
		ads.adUnitID = "banner-unit";
		ads.interUnitID = "interstitial-unit";

		GameObject music = Music("BackgroundMusic");
		music.AddComponent<BackgroundMusic>();

		GameObject button = new GameObject("ButtonBoom");
		button.AddComponent<GUITexture>().pixelInset = new Rect(480, 10, 100, 100);
		button.AddComponent<ButtonBoom>();

		// Props: a flower the player walks over (cell 1 2), and two turning ones outside the maze.
		GameObject flower = new GameObject("flower");
		flower.transform.position = new Vector3(-5.5f, 2, 0);
		flower.AddComponent<SpriteRenderer>();
		BoxCollider2D flowerBox = flower.AddComponent<BoxCollider2D>();
		flowerBox.size = new Vector2(0.4f, 0.4f);
		flowerBox.isTrigger = true;
		flower.AddComponent<BomNo>();
		flower.AddComponent<BoomTrigger>();
		GameObject sun = new GameObject("sun");
		sun.transform.position = new Vector3(-8, 4, 1);
		sun.AddComponent<SpriteRenderer>();
		sun.AddComponent<Rotate>().speed = 1;
		GameObject windmill = new GameObject("windmill");
		windmill.transform.position = new Vector3(8, 4, 1);
		windmill.AddComponent<SpriteRenderer>();
		windmill.AddComponent<RotateObj>();
	}

	// A sprite with a box collider of that size (z 1), and a tag.
	static GameObject Thing(GameObject obj, string tag, float size, bool trigger)
	{
		obj.tag = tag;
		obj.AddComponent<SpriteRenderer>();
		BoxCollider box = obj.AddComponent<BoxCollider>();
		box.size = new Vector3(size, size, 1);
		box.isTrigger = trigger;
		return obj;
	}

	// A prefab's children are prefab parts too.
	static GameObject Child(string name, Transform parent, bool prefab = false)
	{
		GameObject obj = prefab ? Engine.Prefab(name) : new GameObject(name);
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		return obj;
	}

	// An object with a sound source whose clip is there before it wakes, as a scene file holds it.
	static GameObject Music(string name)
	{
		GameObject obj = new GameObject(name);
		obj.SetActive(false);
		obj.AddComponent<AudioSource>().clip = new AudioClip();
		obj.SetActive(true);
		return obj;
	}

	static UILabel Label(string name, Transform parent)
	{
		return Child(name, parent).AddComponent<UILabel>();
	}

	static UISprite Sprite(string name, Transform parent)
	{
		return Child(name, parent).AddComponent<UISprite>();
	}
}
