using System;
using UnityEngine;
using UnityEngine.UI;

// The map editor's scene ("UserMap") and the click-to-move scene ("NavMesh").
public static class EditorScenes
{
	// Draw.listItem, in the order Draw indexes it.
	static readonly string[] items = { "box", "flower", "boxgrass", "grass", "tree", "undestroy", "bluehome", "redhome",
		"yellowhome", "bgstreet1", "bgstreet2", "bgstreet3", "boxdust", "hut1", "hut2", "cactus1", "cactus2", "stone",
		"woodbox", "woodbox2", "island", "boxsoil", "boxsoil2", "boxstone", "fencing", "fencing2", "lamppost", "tomb",
		"boxss4", "box2ss4", "box3ss4", "crate", "itemss4", "item2ss4", "item3ss4", "lake", "Enemy3", "Enemy4", "Enemy5", "Enemy2" };

	// The names SelectItemContrucstor knows.
	static readonly string[] selectors = { "btnGrass1", "btnTreeUndestroy", "btnTree", "btnBox", "btnGrass3", "btnFlower",
		"btnClear", "btnBlueHome", "btnRedHome", "btnYellowHome", "btnBgStreet1", "btnBgStreet2", "btnBgStreet3", "btnLake",
		"btnBoxDust", "btnHut1", "btnHut2", "btnCactus1", "btnCactus2", "btnStone", "btnWoodBox1", "btnWoodBox2", "btnIsland",
		"btnBoxSoil", "btnBoxSoil2", "btnBoxStone", "btnTomb", "btnFencing", "btnFencing2", "btnLamppost", "btnBoxSS4",
		"btnBox2SS4", "btnBox3SS4", "btnCrate", "btnItemSS4", "btnItem2SS4", "btnItem3SS4", "Enemy2", "Enemy3", "Enemy4", "Enemy5" };

	// The map (x -9..4.5, y 8..3) on top, the buttons below it (y 2..0).
	public static void UserMap()
	{
		GameObject cam = MakeCamera("Main Camera", new Vector3(-2.25f, 3.5f, -10));
		InitUserMap init = cam.AddComponent<InitUserMap>();
		Draw draw = cam.AddComponent<Draw>();
		new GameObject("Map");
		init.background = Prefab("background", "background", new Vector3(0.5f, 0.5f, 0.1f));
		init.itemUndestroy = Prefab("undestroy", "undestroy", new Vector3(0.5f, 0.5f, 0.1f));
		draw.listItem = Array.ConvertAll(items, n => Prefab(n, "itemmap", new Vector3(0.5f, 0.5f, 1)));

		for (int i = 0; i < selectors.Length; i++)
			Box(selectors[i], "Untagged", new Vector3(-9 + i % 14, 2 - i / 14 * 0.6f, 0), new Vector3(0.9f, 0.5f, 1))
				.AddComponent<SelectItemContrucstor>();

		GameObject fade = Box("Fade", "Untagged", new Vector3(-2.25f, 3.5f, -0.5f), Vector3.zero);
		GameObject dialog = Box("ConfirmDialog", "Untagged", new Vector3(-2.25f, 5.5f, -0.5f), Vector3.zero);
		string[] names = { "btn_open", "btn_save", "btn_reset", "btn_confirm_ok", "btn_confirm_cancel" };
		for (int i = 0; i < names.Length; i++)
		{
			GameObject b = Box(names[i], "Untagged", i < 3 ? new Vector3(-9 + 2 * i, 0, 0) : new Vector3(-3.25f + 2 * (i - 3), 4.5f, -1), new Vector3(0.9f, 0.5f, 1));
			if (i >= 3) b.transform.parent = dialog.transform;
			Construction_Button c = b.AddComponent<Construction_Button>();
			c.fade = fade;
			c.dialog = dialog;
			if (i == 1) init.btnSave = b;
			if (i == 2) init.btnReset = b;
		}
		dialog.SetActive(false);
		fade.SetActive(false);

		GameObject popUp = new GameObject("PopUpCreatLevel");
		GameObject field = new GameObject("LevelField");
		field.transform.parent = popUp.transform;
		init.textfield = field.AddComponent<InputField>();
		init.popUp = popUp;
		popUp.SetActive(false);
	}

	// A click on the ground sends the agent there.
	public static void NavMesh()
	{
		MakeCamera("Main Camera", new Vector3(0, 0, -10));
		Box("Ground", "Ground", Vector3.zero, new Vector3(16, 10, 0.1f));
		GameObject agent = Box("Agent", "Untagged", new Vector3(-3, -2, -0.5f), Vector3.zero);
		agent.AddComponent<NavMeshAgent>();
		agent.AddComponent<TestNavMeshAgent2>();
	}

	static GameObject MakeCamera(string name, Vector3 position)
	{
		GameObject cam = new GameObject(name);
		cam.tag = "MainCamera";
		cam.transform.position = position;
		Camera c = cam.AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = 5;
		return cam;
	}

	// An object with blank art and, when size is not zero, a box collider of that size.
	static GameObject Box(string name, string tag, Vector3 position, Vector3 size)
	{
		GameObject go = new GameObject(name);
		Dress(go, tag, size);
		go.transform.position = position;
		return go;
	}

	static GameObject Prefab(string name, string tag, Vector3 size)
	{
		GameObject go = Engine.Prefab(name);
		Dress(go, tag, size);
		return go;
	}

	static void Dress(GameObject go, string tag, Vector3 size)
	{
		go.tag = tag;
		go.AddComponent<SpriteRenderer>();
		if (size != Vector3.zero) go.AddComponent<BoxCollider>().size = size;
	}
}
