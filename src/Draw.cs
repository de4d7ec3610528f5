/*
 * Places map items where the player touched and records each placement in a saved grid. Start
 * looks up the InitUserMap component on the object named Main Camera once. Each frame, Update
 * reads that component's touched objects and its cell coordinates a and b. For every touched
 * object, the string in UserLevelMap.construction picks a prefab slot in listItem to clone at that
 * object's position and a number to write into UserLevelMap's grid at that cell; island, lake and
 * tomb also write 50 into nearby cells. After each placement the whole grid is flattened through
 * Singleton, joined into a comma-separated string and saved under the PlayerPrefs key UserMap, and
 * the touched list is cleared once the pass ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Draw : MonoBehaviour
{
	/// <summary>
	/// Supplies both the touched objects and the cell coordinates; assigned once in Start and read
	/// on every Update.
	/// </summary>
	private InitUserMap touch;
	/// <summary>
	/// Replaced by touch.touchList at the top of each Update, so the empty list made in Start only
	/// stands in until the first frame.
	/// </summary>
	private IList<GameObject> listOBj;			//List of objcts that player touch on

	/// <summary>
	/// Order matters: each construction value reads a fixed slot, from 0 for box up to 39 for
	/// Enemy2. The array needs at least 40 entries, or picking a kind whose slot is past the end
	/// throws IndexOutOfRangeException.
	/// </summary>
	public GameObject[] listItem;		//List of items, that can draw on map

	/// <summary>
	/// First grid coordinate, copied from touch.a every frame and used both in clone names and in
	/// SetValueMatrix. It is public, so it shows in the Inspector, but any value typed there is
	/// overwritten on the next Update.
	/// </summary>
	public int e;
	/// <summary>
	/// Second grid coordinate, copied from touch.b every frame; same rules as e.
	/// </summary>
	public int f;
	private float posJItem = 0.2f;

	/// <summary>
	/// Holds the last serialized grid. Being static, it is one string shared by every Draw
	/// instance; the value that counts is the copy written to PlayerPrefs.
	/// </summary>
	private static string matrix;
	
	/// <summary>
	/// Unity runs Start once before the first Update, so touch is set before Update dereferences
	/// it.
	/// </summary>
	void Start ()
	{
		listOBj = new List<GameObject> ();
		// GameObject.Find returns null when no active object has this exact name, and the
		// GetComponent call on it then throws. GetComponent returns null if the camera lacks
		// InitUserMap, and Update then throws on touch.touchList.
		touch = GameObject.Find ("Main Camera").GetComponent<InitUserMap> ();
	}

	/// <summary>
	/// Runs every frame. Work only happens in frames where the touched list has entries, because an
	/// empty list skips the loop and goes straight to Clear.
	/// </summary>
	void Update ()
	{

		// If touchList hands back the list held by InitUserMap rather than a copy, the Clear at
		// the end empties that shared list. Each touch is then handled in one frame only.
		listOBj = touch.touchList;
		// The coordinates are read once per frame, before the loop, so every object in this
		// frame's list is written to the same cell (e, f), whatever its own position.
		e = touch.a;
		f = touch.b;

		// A null list skips the whole frame, including the Clear below.
		if (listOBj != null) {
			// Each touched object gets its own clone, and all of them are of one kind, because
			// nothing in the loop changes construction.
			foreach (GameObject game_obj in listOBj) {

				// Chooses the kind from a static string that is set outside this class. Labels are
				// matched exactly and case-sensitively, so a value that matches no label reaches
				// default.
				switch (UserLevelMap.construction){
				case "box":
					// This clone, and those of the next four kinds, takes the touched object's
					// full position, z included; from undestroy on, z is forced to 0.
					GameObject box = Instantiate ( listItem [0], game_obj.transform.position, game_obj.transform.rotation) as GameObject;
					// The name carries the cell; for example, e = 3 and f = 5 give "box 3 5".
					box.name = "box " + e + " " + f;
					// Code 1 marks a box at this cell. The saved data keeps only these codes, not
					// the clones themselves.
					UserLevelMap.SetValueMatrix(e,f,1);

					// Flattens the grid to an int array through Singleton, converts each int to
					// text and joins them with commas, so an array {1, 0, 50} becomes "1,0,50".
					// The whole grid is rebuilt on every placement, so three touched objects in
					// one frame write it three times.
					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());

					// Only the box case sends the serialized grid to the Unity console.
					Debug.Log(string.Empty + matrix);

					// The key UserMap is overwritten each time, so it always holds the grid as of
					// the latest placement.
					PlayerPrefs.SetString("UserMap", matrix);
					// Save writes preferences to disk straight away, instead of relying on Unity's
					// save at quit, so each placement persists on its own.
					PlayerPrefs.Save();
					break;

				case "flower":
					GameObject flower = Instantiate ( listItem [1], game_obj.transform.position, game_obj.transform.rotation) as GameObject;
					flower.name = "flower "  + e + " " + f;
					// Every later kind repeats the box steps with its own slot and code; flower
					// uses slot 1 and code 2, and codes run one above the slot up to woodbox2.
					UserLevelMap.SetValueMatrix(e,f,2);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;

				case "grass1":
					GameObject boxgrass = Instantiate ( listItem [2], game_obj.transform.position, game_obj.transform.rotation) as GameObject;
					boxgrass.name = "boxgrass " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,3);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;

				case "grass3":
					GameObject grass = Instantiate ( listItem [3], game_obj.transform.position, game_obj.transform.rotation) as GameObject;
					grass.name = "grass " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,4);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;

				case "tree":
					GameObject tree = Instantiate ( listItem [4], game_obj.transform.position, game_obj.transform.rotation) as GameObject;
					tree.name = "tree " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,5);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;

				case "undestroy":
					// Keeps the touched object's x and y but sets z to 0, so the clone sits on the
					// z = 0 plane whatever depth the touched object has. The remaining kinds all
					// do the same.
					GameObject undestroy = Instantiate ( listItem [5], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					undestroy.name = "undestroy " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,6);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "bluehome":
					GameObject bluehome = Instantiate ( listItem [6], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					bluehome.name = "bluehome " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,7);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "redhome":
					GameObject redhome = Instantiate ( listItem [7], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					redhome.name = "redhome " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,8);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "yellowhome":
					GameObject yellowhome = Instantiate ( listItem [8], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					yellowhome.name = "yellowhome " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,9);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "bgstreet1":
					GameObject bgstreet1 = Instantiate ( listItem [9], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					bgstreet1.name = "bgstreet1 " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,10);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "bgstreet2":
					GameObject bgstreet2 = Instantiate ( listItem [10], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					bgstreet2.name = "bgstreet2 " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,11);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "bgstreet3":
					GameObject bgstreet3 = Instantiate ( listItem [11], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					bgstreet3.name = "bgstreet3 " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,12);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "boxdust":
					GameObject boxdust = Instantiate ( listItem [12], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					boxdust.name = "boxdust " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,13);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "hut1":
					GameObject hut1 = Instantiate ( listItem [13], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					hut1.name = "hut1 " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,14);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "hut2":
					GameObject hut2 = Instantiate ( listItem [14], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					hut2.name = "hut2 " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,15);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "cactus1":
					GameObject cactus1 = Instantiate ( listItem [15], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					cactus1.name = "cactus1 " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,16);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "cactus2":
					GameObject cactus2 = Instantiate ( listItem [16], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					cactus2.name = "cactus2 " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,17);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "stone":
					GameObject stone = Instantiate ( listItem [17], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					stone.name = "stone " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,18);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "woodbox":
					GameObject woodbox = Instantiate ( listItem [18], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					woodbox.name = "woodbox " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,19);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "woodbox2":
					GameObject woodbox2 = Instantiate ( listItem [19], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					woodbox2.name = "woodbox2 " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,20);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "island":
					GameObject island = Instantiate ( listItem [20], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					island.name = "island " + e + " " + f;
					// Island spans several cells. Its anchor cell gets 21, and the seven cells
					// checked below are filled with the placeholder 50.
					UserLevelMap.SetValueMatrix(e,f,21);
					// The guard keeps e - 1 and f - 3 at 0 or more; it writes 50 at (e-1, f) and
					// at f-1, f-2 and f-3 for both e-1 and e. Example: e = 3, f = 5 writes 50 at
					// (2,5), (2,4), (2,3), (2,2), (3,4), (3,3), (3,2). With e = 0 or f <= 2, only
					// the single cell gets 21.
					if (e > 0 && f > 2) {
						UserLevelMap.SetValueMatrix (e - 1, f, 50);
						UserLevelMap.SetValueMatrix (e - 1, f - 1, 50);
						UserLevelMap.SetValueMatrix (e - 1, f - 2, 50);
						UserLevelMap.SetValueMatrix (e - 1, f - 3, 50);
						UserLevelMap.SetValueMatrix (e, f - 1, 50);
						UserLevelMap.SetValueMatrix (e, f - 2, 50);
						UserLevelMap.SetValueMatrix (e, f - 3, 50);
					}
					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "boxsoil":
					GameObject boxsoil = Instantiate ( listItem [21], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					boxsoil.name = "boxsoil " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,22);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "boxsoil2":
					GameObject boxsoil2 = Instantiate ( listItem [22], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					boxsoil2.name = "boxsoil " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,23);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "boxstone":
					GameObject boxstone = Instantiate ( listItem [23], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					boxstone.name = "boxstone " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,24);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "fencing":
					GameObject fencing = Instantiate ( listItem [24], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					fencing.name = "fencing " + e + " " + f;
					// From here the code is no longer slot + 1: fencing at slot 24 writes 26,
					// fencing2 27, lamppost 28, and tomb at slot 27 writes 25. Anything reading
					// the saved grid must use these codes, not the slot order.
					UserLevelMap.SetValueMatrix(e,f,26);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "fencing2":
					GameObject fencing2 = Instantiate ( listItem [25], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					fencing2.name = "fencing2 " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,27);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "lamppost":
					GameObject lamppost = Instantiate ( listItem [26], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					lamppost.name = "lamppost " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,28);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "tomb":
					GameObject tomb = Instantiate ( listItem [27], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					tomb.name = "tomb " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,25);
					// Also writes 50 into the cell at f - 1. This write has no bounds guard, so
					// with f = 0 it passes -1, and what happens then depends on SetValueMatrix.
					UserLevelMap.SetValueMatrix(e,f-1,50);
					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "boxss4":
					GameObject boxss4 = Instantiate ( listItem [28], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					boxss4.name = "tomb " + e + " " + f;
					// Slots 28 to 34 go back to code = slot + 1, giving codes 29 to 35 for boxss4
					// through item3ss4.
					UserLevelMap.SetValueMatrix(e,f,29);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "box2ss4":
					GameObject box2ss4 = Instantiate ( listItem [29], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					box2ss4.name = "tomb " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,30);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "box3ss4":
					GameObject box3ss4 = Instantiate ( listItem [30], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					box3ss4.name = "tomb " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,31);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "crate":
					GameObject crate = Instantiate ( listItem [31], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					crate.name = "tomb " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,32);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "itemss4":
					GameObject itemss4 = Instantiate ( listItem [32], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					itemss4.name = "tomb " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,33);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "item2ss4":
					GameObject item2ss4 = Instantiate ( listItem [33], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					item2ss4.name = "tomb " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,34);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "item3ss4":
					GameObject item3ss4 = Instantiate ( listItem [34], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					item3ss4.name = "tomb " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,35);

					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "lake":
					GameObject lake = Instantiate ( listItem [35], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					lake.name = "lake " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,36);
					// Two-deep version of the island rule: when e > 0 and f > 1 it writes 50 at
					// (e-1, f), (e-1, f-1), (e-1, f-2), (e, f-1) and (e, f-2). Example: e = 2, f =
					// 4 fills (1,4), (1,3), (1,2), (2,3), (2,2) around the 36 at (2,4).
					if (e > 0 && f > 1) {
						UserLevelMap.SetValueMatrix (e - 1, f, 50);
						UserLevelMap.SetValueMatrix (e - 1, f - 1, 50);
						UserLevelMap.SetValueMatrix (e - 1, f - 2, 50);
						UserLevelMap.SetValueMatrix (e, f - 1, 50);
						UserLevelMap.SetValueMatrix (e, f - 2, 50);
					}
					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "Enemy3":
					GameObject Enemy3 = Instantiate ( listItem [36], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					Enemy3.name = "enemy " + e + " " + f;
					// Enemy codes start at 101, above the item codes and the 50 placeholder.
					// Enemy3, Enemy4, Enemy5 and Enemy2 take slots 36 to 39 and codes 101 to 104
					// in that order. All four clones are named "enemy e f", so only the saved code
					// tells them apart.
					UserLevelMap.SetValueMatrix(e,f,101);
					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "Enemy4":
					GameObject Enemy4 = Instantiate ( listItem [37], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					Enemy4.name = "enemy " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,102);
					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "Enemy5":
					GameObject Enemy5 = Instantiate ( listItem [38], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					Enemy5.name = "enemy " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,103);
					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;
				case "Enemy2":
					GameObject Enemy2 = Instantiate ( listItem [39], new Vector3(game_obj.transform.position.x,game_obj.transform.position.y, 0f), game_obj.transform.rotation) as GameObject;
					Enemy2.name = "enemy " + e + " " + f;
					UserLevelMap.SetValueMatrix(e,f,104);
					matrix = string.Join(",",new List<int>( Singleton.Instance ().ConvertMatrixToArray (UserLevelMap.userMap)).ConvertAll<string>(delegate(int i) { return i.ToString(); }).ToArray());
					PlayerPrefs.SetString("UserMap", matrix);
					PlayerPrefs.Save();
					break;

				// An unknown or null construction makes no clone, changes no cell and saves
				// nothing, yet the touched object is still removed by the Clear below.
				default:
					break;
				}
				

			}/* foreach */
			// Runs after the whole pass, not inside it, because removing entries from a list while
			// foreach walks it would throw. Emptying it stops the same touches from being placed
			// again next frame.
			listOBj.Clear ();
		}/* == null */
	}
}
