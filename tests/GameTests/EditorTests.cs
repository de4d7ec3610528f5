/*
 * Exercises the map editor scene: the tile grid built from UserLevelMap.userMap, the selector
 * buttons, drawing, erasing and resetting cells, the mouse feedback on buttons, writing and
 * reading a level file, and playing the drawn map. Every change is checked both in userMap and in
 * the comma-separated copy stored under the UserMap key of PlayerPrefs, which Saved reads.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.VisualBasic.FileIO;
using UnityEngine;
using Xunit;

// The map editor, scene "UserMap" (J17 to J23).
public class EditorTests : GameTest
{
	/// <summary>
	/// The saved list is row by row with 27 columns, so cell (i, j) is entry i*27 + j: cell (2, 3)
	/// is entry 57, and 297 entries make 11 rows of 27.
	/// </summary>
	static string Saved(int i, int j) { return PlayerPrefs.GetString("UserMap").Split(',')[i * 27 + j]; }

	[Fact]
	public void GridLaysATileForEachEmptyCellAndABlockForCode6()
	{
		// Set before Load so the grid is built from it: the one code-6 cell gets a block instead
		// of a tile, which leaves 296 of the 297 cells with a background tile.
		UserLevelMap.userMap[2, 3] = 6;
		Load("UserMap");
		Transform map = Find("Map").transform;
		Assert.Equal(296, map.Cast<Transform>().Count(t => t.name.StartsWith("background ")));
		Assert.Equal(map, Find("undestroy 2 3").transform.parent);
		Assert.Null(Find("background 2 3"));
		Assert.Equal(297, PlayerPrefs.GetString("UserMap").Split(',').Length);
		Assert.Equal("6", Saved(2, 3));
	}

	[Fact]
	public void SelectorButtonChoosesWhatToDraw()
	{
		Load("UserMap");
		Do("click btnTreeUndestroy");
		Assert.Equal("undestroy", UserLevelMap.construction);
		Do("click Enemy4");
		Assert.Equal("Enemy4", UserLevelMap.construction);
	}

	[Fact]
	public void PressingATileDrawsTheChosenItemAndSavesTheMap()
	{
		Load("UserMap");
		Do("click btnBox", "click background 3 4");
		// The drawn box must sit exactly on the tile that was pressed, and it must be the only
		// object tagged itemmap.
		Assert.Equal(Find("background 3 4").transform.position, Find("box 3 4").transform.position);
		Assert.Equal(1, UserLevelMap.userMap[3, 4]);
		Assert.Equal("1", Saved(3, 4));
		Assert.Single(GameObject.FindGameObjectsWithTag("itemmap"));
	}

	[Fact]
	public void LakeIslandAndTombMarkTheCellsTheyCover()
	{
		Load("UserMap");
		Do("click btnLake", "click background 4 6", "click btnTomb", "click background 8 8", "click btnIsland", "click background 2 20");
		// Each item writes its own code in the pressed cell and 50 in the cells it covers: the
		// lake 36 with four marked neighbours, the tomb 25 marking 8 7, and the island 21 marking
		// 1 17.
		Assert.Equal(36, UserLevelMap.userMap[4, 6]);
		Assert.All(new[] { UserLevelMap.userMap[3, 6], UserLevelMap.userMap[3, 4], UserLevelMap.userMap[4, 5], UserLevelMap.userMap[4, 4] }, v => Assert.Equal(50, v));
		Assert.Equal(25, UserLevelMap.userMap[8, 8]);
		Assert.Equal(50, UserLevelMap.userMap[8, 7]);
		Assert.Equal(21, UserLevelMap.userMap[2, 20]);
		Assert.Equal("50", Saved(1, 17));
		// Near the left edge the marks would fall off the map: the island is drawn and saved alone.
		Do("click background 4 1");
		Assert.Equal("21", Saved(4, 1));
		Assert.NotNull(Find("island 4 1"));
		// Printed holds the captured output, so no exception text means that drawing at column 1
		// did not throw.
		Assert.DoesNotContain("Exception", Printed);
	}

	[Fact]
	public void ClearErasesAnItemAndZeroesItsCell()
	{
		Load("UserMap");
		Do("click btnFlower", "click background 5 5", "click btnClear", "click flower 5 5");
		Assert.Null(Find("flower 5 5"));
		Assert.Equal(0, UserLevelMap.userMap[5, 5]);
		Assert.Equal("0", Saved(5, 5));
		Assert.NotNull(Find("background 5 5"));
	}

	[Fact]
	public void ResetAsksThenClearsEveryItemOrJustCloses()
	{
		Load("UserMap");
		Do("click btnBox", "click background 1 1", "click btn_reset");
		// Reset shows the confirm dialog and the fade together; cancel must remove the dialog and
		// keep the drawn box, while OK must remove the box, zero its cell and remove the fade.
		Assert.True(Find("ConfirmDialog").activeSelf && Find("Fade").activeSelf);
		Do("click btn_confirm_cancel", "wait 0.2");
		Assert.Null(Find("ConfirmDialog"));
		Assert.NotNull(Find("box 1 1"));

		Do("click btn_reset", "click btn_confirm_ok", "wait 0.2");
		Assert.Null(Find("box 1 1"));
		Assert.Equal(0, UserLevelMap.userMap[1, 1]);
		Assert.Equal("0", Saved(1, 1));
		Assert.Null(Find("Fade"));
	}

	[Fact]
	public void ButtonsGrowOnHoverShrinkOnPressAndTurnRedOnRelease()
	{
		Load("UserMap");
		GameObject save = Find("btn_save");
		// The mouse is put on the button's screen point, and one Engine.Frame is run per step so
		// that hover, press and release are each seen once: scale 1.2 on hover, 0.8 while pressed,
		// then 1 and red after release.
		Input.mousePosition = Camera.main.WorldToScreenPoint(save.transform.position);
		Engine.Frame();
		Assert.Equal(1.2f, save.transform.localScale.x, 3);
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Assert.Equal(0.8f, save.transform.localScale.x, 3);
		Input.SetMouseButton(0, false);
		Engine.Frame();
		Assert.Equal(Color.red, save.GetComponent<SpriteRenderer>().color);
		Assert.Equal(1f, save.transform.localScale.x, 3);
	}

	[Fact]
	public void LevelFileIsCreatedOnceWrittenAsRowsAndRead()
	{
		// The game's data folder as shipped, copied beside the tests by the build.
		FileSystem.CopyDirectory(Path.Combine(AppContext.BaseDirectory, "Assets"), dir);
		Load("UserMap");
		// The typed 7 is the level number, which names the file level7.txt under the LevelData
		// folder of dir.
		Do("click btnBox", "click background 0 2", "button InitUserMap.ShowPopUpCreatLevel", "type 7", "button InitUserMap.CreatLevelFile");
		string file = Path.Combine(dir, "LevelData", "level7.txt");
		Assert.True(File.Exists(file));
		Assert.Null(Find("PopUpCreatLevel"));
		Do("button InitUserMap.WriteMatrixToFile");
		string[] rows = File.ReadAllLines(file);
		// One line per grid row, 11 in all; each is braced and ends with a comma, and the first
		// row holds 27 values, with the box drawn at 0 2 showing as 1 in its third place.
		Assert.Equal(11, rows.Length);
		Assert.Equal("{0,0,1," + string.Join(",", Enumerable.Repeat("0", 24)) + "},", rows[0]);

		// Creating the file a second time must only print that it exists and leave its 11 rows,
		// and reading it must print the rows back.
		Do("button InitUserMap.CreatLevelFile", "button InitUserMap.ReadFileTxt");
		Assert.Contains(file + " is exists", Printed);
		Assert.Equal(11, File.ReadAllLines(file).Length);
		Assert.Contains(rows[0], Printed);
	}

	[Fact]
	public void ViewMapPlaysTheDrawnMap()
	{
		Load("UserMap");
		Do("click btnBox", "click background 3 4", "click btnTreeUndestroy", "click background 2 2", "click Enemy5", "click background 6 20");
		Do("button InitUserMap.ViewMap", "wait 1.1");
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.Equal("itemmap", Find("item 3 4").tag);
		Assert.NotNull(Find("undestroy 2 2"));
		// The enemy drawn at 6 20 must start on map tile 6 20, the player on tile 1 1, and the
		// counter must show that single enemy as 1/1.
		Assert.Equal(Find("map 6 20").transform.position, Find("Enemy5(Clone)").transform.position);
		Assert.Equal(Find("map 1 1").transform.position, PlayerControler.Instance.transform.position);
		Assert.Equal("1/1", Find("numberEnemyText").GetComponent<UILabel>().text);
	}
}
