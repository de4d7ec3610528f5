/*
 * Acts as a clickable tool button. When pressed, it stores a tool keyword chosen by this
 * GameObject's name in the static UserLevelMap.construction and logs the choice. InitUserMap reads
 * that string and enters erase mode when it equals "clear".
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectItemContrucstor : MonoBehaviour {

	static Dictionary<string, int> dic;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Unity calls OnMouseDown when the mouse is pressed over this object's collider, so each
	/// button needs a collider and a name exactly matching one of the cases below. Any other name
	/// leaves the current construction untouched, because the switch has no default.
	/// </summary>
	void OnMouseDown()
	{
		switch(gameObject.name)
		{
		// Most keywords are the button name in lowercase without the "btn" prefix. For example,
		// "btnBoxSoil2" becomes "boxsoil2".
		case "btnGrass1":
			UserLevelMap.construction = "grass1";
			Debug.Log("select grass1");
			break;
		// This case does not follow that pattern: "btnTreeUndestroy" drops the "Tree" part and
		// stores just "undestroy".
		case "btnTreeUndestroy":
			UserLevelMap.construction = "undestroy";
			Debug.Log("select tree undestroy");
			break;
		case "btnTree":
			UserLevelMap.construction = "tree";
			Debug.Log("select tree");
			break;
		case "btnBox":
			UserLevelMap.construction = "box";
			Debug.Log("select box");
			break;
		case "btnGrass3":
			UserLevelMap.construction = "grass3";
			Debug.Log("select grass3");
			break;
		case "btnFlower":
			UserLevelMap.construction = "flower";
			Debug.Log("select flower");
			break;
		// "clear" is the value InitUserMap compares against. It makes Update queue any hit
		// "itemmap" objects, and Eraser then zeroes their cells and destroys them.
		case "btnClear":
			UserLevelMap.construction = "clear";
			Debug.Log ("select clear");
			break;
		case "btnBlueHome":
			UserLevelMap.construction = "bluehome";
			Debug.Log ("select bluehome");
			break;
		case "btnRedHome":
			UserLevelMap.construction = "redhome";
			Debug.Log ("select redhome");
			break;
		case "btnYellowHome":
			UserLevelMap.construction = "yellowhome";
			Debug.Log ("select yellowhome");
			break;
		case "btnBgStreet1":
			UserLevelMap.construction = "bgstreet1";
			Debug.Log ("select bgstreet1");
			break;
		case "btnBgStreet2":
			UserLevelMap.construction = "bgstreet2";
			Debug.Log ("select bgstreet2");
			break;
		case "btnBgStreet3":
			UserLevelMap.construction = "bgstreet3";
			Debug.Log ("select bgstreet3");
			break;
		case "btnLake":
			UserLevelMap.construction = "lake";
			Debug.Log ("select lake");
			break;
		case "btnBoxDust":
			UserLevelMap.construction = "boxdust";
			Debug.Log ("select boxdust");
			break;
		case "btnHut1":
			UserLevelMap.construction = "hut1";
			Debug.Log ("select hut1");
			break;
		case "btnHut2":
			UserLevelMap.construction = "hut2";
			Debug.Log ("select hut2");
			break;
		case "btnCactus1":
			UserLevelMap.construction = "cactus1";
			Debug.Log ("select cactus1");
			break;
		case "btnCactus2":
			UserLevelMap.construction = "cactus2";
			Debug.Log ("select cactus2");
			break;
		case "btnStone":
			UserLevelMap.construction = "stone";
			Debug.Log ("select stone");
			break;
		// Here the digit is dropped, so "btnWoodBox1" becomes "woodbox", while "btnWoodBox2" keeps
		// its digit as "woodbox2".
		case "btnWoodBox1":
			UserLevelMap.construction = "woodbox";
			Debug.Log ("select woodbox");
			break;
		case "btnWoodBox2":
			UserLevelMap.construction = "woodbox2";
			Debug.Log ("select woodbox2");
			break;
		case "btnIsland":
			UserLevelMap.construction = "island";
			Debug.Log ("select island");
			break;
		case "btnBoxSoil":
			UserLevelMap.construction = "boxsoil";
			Debug.Log ("select boxsoil");
			break;
		case "btnBoxSoil2":
			UserLevelMap.construction = "boxsoil2";
			Debug.Log ("select boxsoil2");
			break;
		case "btnBoxStone":
			UserLevelMap.construction = "boxstone";
			Debug.Log ("select boxstone");
			break;
		case "btnTomb":
			UserLevelMap.construction = "tomb";
			Debug.Log ("select tomb");
			break;
		// Only the assigned keyword reaches other code. The Debug.Log text in these cases is just
		// console output and may differ from it.
		case "btnFencing":
			UserLevelMap.construction = "fencing";
			Debug.Log ("select Fengcing");
			break;
		case "btnFencing2":
			UserLevelMap.construction = "fencing2";
			Debug.Log ("select Fengcing2");
			break;
		case "btnLamppost":
			UserLevelMap.construction = "lamppost";
			Debug.Log ("select Lamppost");
			break;
		// The "SS4" suffix is lowercased along with the rest, so "btnBox2SS4" becomes "box2ss4".
		case "btnBoxSS4":
			UserLevelMap.construction = "boxss4";
			Debug.Log ("select boxss4");
			break;
		case "btnBox2SS4":
			UserLevelMap.construction = "box2ss4";
			Debug.Log ("select box2ss4");
			break;
		case "btnBox3SS4":
			UserLevelMap.construction = "box3ss4";
			Debug.Log ("select box3ss4");
			break;
		case "btnCrate":
			UserLevelMap.construction = "crate";
			Debug.Log ("select crate");
			break;
		case "btnItemSS4":
			UserLevelMap.construction = "itemss4";
			Debug.Log ("select itemss4");
			break;
		case "btnItem2SS4":
			UserLevelMap.construction = "item2ss4";
			Debug.Log ("select item2ss4");
			break;
		case "btnItem3SS4":
			UserLevelMap.construction = "item3ss4";
			Debug.Log ("select item3ss4");
			break;
		// The enemy buttons have no "btn" prefix and their keywords keep the capital letter, so
		// the object named "Enemy2" stores "Enemy2" unchanged.
		case "Enemy2":
			UserLevelMap.construction = "Enemy2";
			Debug.Log ("select Enemy2");
			break;
		case "Enemy3":
			UserLevelMap.construction = "Enemy3";
			Debug.Log ("select Enemy3");
			break;
		case "Enemy4":
			UserLevelMap.construction = "Enemy4";
			Debug.Log ("select Enemy4");
			break;
		case "Enemy5":
			UserLevelMap.construction = "Enemy5";
			Debug.Log ("select Enemy5");
			break;
			
		}
	}
}
