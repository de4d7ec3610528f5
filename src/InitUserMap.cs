/*
 * Drives the level editor grid. It draws a tile under the "Map" object for each cell of
 * UserLevelMap.userMap that holds 0 or 6, then each frame casts a ray from this object's Camera at
 * the pointer. A hit on a "background" tile records that tile and stores its row and column,
 * parsed from the tile name, in a and b. While the selected construction is "clear", hits on
 * "itemmap" objects are queued in touchList2, and Eraser then zeroes their cells, destroys them
 * and stores the grid in PlayerPrefs under "UserMap". The remaining methods are UI handlers for
 * clearing, previewing and writing the grid to a level file.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class InitUserMap : MonoBehaviour
{		
	public GameObject background;
	public GameObject itemUndestroy;
	public LayerMask layerMask;
	public List<GameObject> touchList;
	public List<GameObject> touchList2;

	private GameObject[] touchOld;
	private RaycastHit hit;

	public int a;
	public int b;
	private GameObject Map;

	public InputField textfield;
	public GameObject popUp;
	public GameObject btnSave;
	public GameObject btnReset;

	private string filePath;
	private string stringMap;

	// Use this for initialization
	void Start () {
		Map = GameObject.Find ("Map");
		// The grid is stored as comma-separated values in row-major order before drawing, so
		// "UserMap" matches userMap from the start.
		string jsonArray = Singleton.Instance ().ConverIntMatrixToString (UserLevelMap.userMap);
		PlayerPrefs.SetString ("UserMap", jsonArray);
		touchList = new List<GameObject>();
		InitMapDraw ();
		Map.transform.position = new Vector3 (-9, 8, 0);
	}

	void InitMapDraw(){
		for(int i = 0; i < UserLevelMap.maxILevelMap; i++)
		{
			for(int j = 0; j < UserLevelMap.maxJLevelMap; j++)
			{
				if (UserLevelMap.userMap [i, j] == 0) {
					// Cell [i, j] is placed at x = j*0.5 and y = -i*0.5, so row 2, column 4 lands
					// at (2, -1). The name "background i j" is what Update parses back.
					GameObject tile = Instantiate (background,new Vector3 (j * 0.5f, -i * 0.5f), transform.rotation) as GameObject;
					tile.name = "background " + i + " " + j;
					tile.transform.parent = Map.transform;
				}
				//thêm undesyoy
				else if(UserLevelMap.userMap[i, j] == 6)
				{
					GameObject tile = Instantiate (itemUndestroy,new Vector3 (j * 0.5f, -i * 0.5f), transform.rotation) as GameObject;
					tile.name = "undestroy " + i + " " + j;
					tile.transform.parent = Map.transform;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.Mouse0) || Input.GetKeyUp (KeyCode.Mouse0) || Input.GetButton("Fire1")) {
						// The previous frame's hits are kept in touchOld before the list is
						// emptied.
						touchOld = new GameObject[touchList.Count];
						touchList.CopyTo (touchOld);
						touchList.Clear ();
						Ray ray = GetComponent<Camera> ().ScreenPointToRay (Input.mousePosition);
						if (Physics.Raycast (ray, out hit)) {
								GameObject objectHit = hit.transform.gameObject;

								if (objectHit.tag == "background") {
										touchList.Add (objectHit);
								}

								//touchList2 de chua gach cat
								if (UserLevelMap.construction == "clear" && objectHit.tag == "itemmap") {
										touchList2.Add (objectHit);
								}

								// The list was just cleared, so this is true only when this
								// frame's hit is a background tile. For example, the name
								// "background 3 7" gives a = 3 and b = 7.
								if (touchList.Count > 0) {
										string[] name = objectHit.name.Split (' ');
										//tenGach x y
										a = int.Parse (name [1]);
										b = int.Parse (name [2]);
								}
						}
				}
		Eraser ();
	}

	public void Eraser()
	{
		if (UserLevelMap.construction == "clear") {
			foreach(GameObject g in touchList2)
			{
				//tenGach x y
				string[] name = g.name.Split(' ');
				// Every queued object's name must hold its row and column after the first space,
				// or int.Parse throws.
				int a = int.Parse(name[1]);
				int b = int.Parse(name[2]);
				UserLevelMap.SetValueMatrix(a, b, 0);
				Destroy(g);
			}
			touchList2.Clear();
			//save file nay
			string jsonArray = Singleton.Instance().ConverIntMatrixToString(UserLevelMap.userMap);
			PlayerPrefs.SetString("UserMap", jsonArray);
			PlayerPrefs.Save();
		}
	}

	public void ClearMap()
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag("itemmap");
		
		foreach(GameObject g in gos)
		{
			Destroy(g);
		}
		
		for(int i = 0; i < UserLevelMap.maxILevelMap; i++)
		{
			for(int j = 0; j < UserLevelMap.maxJLevelMap; j++)
			{
				UserLevelMap.userMap[i, j] = 0;
			}
		}
		
		string jsonArray = Singleton.Instance().ConverIntMatrixToString(UserLevelMap.userMap);
		PlayerPrefs.SetString("UserMap", jsonArray);
		PlayerPrefs.Save();
		
	}

	public void ViewMap()
	{
		GameContext.userMap = true;
		Application.LoadLevel("MainGame");
	}

	public void ShowPopUpCreatLevel()
	{
		popUp.SetActive (true);
		textfield.Select ();
	}

	public void CreatLevelFile()
	{
		int a;
		if (!int.TryParse (textfield.text, out a))
			return;
		// Input "5" yields level5.txt in Application.dataPath/LevelData. Non-numeric input returns
		// early, with the popup still open and filePath unchanged.
		string level = "level" + a + ".txt";
		filePath = Application.dataPath + "/LevelData/"+ level;
		Singleton.Instance ().CreatNewTXT (filePath);
		popUp.SetActive (false);
	}

	public void WriteMatrixToFile()
	{
		String str = PlayerPrefs.GetString ("UserMap");
		int[] arrInfo = Singleton.Instance().ConverStringToIntArray(str);
		int[,] matrix = Singleton.Instance ().ConvertMatrix (arrInfo, UserLevelMap.maxILevelMap, UserLevelMap.maxJLevelMap);
		// filePath is set only by CreatLevelFile, so that must run before this.
		Singleton.Instance ().WriteMatrixToFile2 (UserLevelMap.userMap, filePath);
		Debug.Log ("write ok");
	}

	public void ReadFileTxt()
	{
		string str = Singleton.Instance ().ReadFileTXT (filePath);
		Debug.Log (str);
	}
}
