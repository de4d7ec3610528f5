using UnityEngine;

/// <summary>
/// Lays the level GameContext.mapLevel[curLevelMap] in Awake, before GameScreenControl looks for its tiles: a
/// walkable tile "map i j" on every walkable or destructible cell, an item "item i j" on destructible cells and a
/// block "undestroy i j" on the others. Cells are 0.5 units, the map centred on (0, 0).
/// </summary>
public class DrawMap : MonoBehaviour
{
	public static DrawMap Instance;
	public GameObject tile, item, block;
	// The level as it was drawn; GameMananger.SetLevelMap puts it back.
	public int[,] matrixCurLevel;

	void Awake()
	{
		Instance = this;
		int maxI = GameContext.maxI, maxJ = GameContext.maxJ;
		if (GameContext.userMap)
		{
			// The editor's map plays in the last slot.
			GameContext.curLevelMap = GameContext.mapLevel.GetLength(0) - 1;
			int[,] user = Singleton.Instance().ConvertMatrix(Singleton.Instance().ConverStringToIntArray(PlayerPrefs.GetString("UserMap")), maxI, maxJ);
			for (int i = 0; i < maxI; i++)
				for (int j = 0; j < maxJ; j++)
					GameContext.SetValueMatrix(GameContext.curLevelMap, i, j, user[i, j]);
		}
		matrixCurLevel = new int[maxI, maxJ];
		for (int i = 0; i < maxI; i++)
		{
			for (int j = 0; j < maxJ; j++)
			{
				int value = matrixCurLevel[i, j] = GameContext.mapLevel[GameContext.curLevelMap, i, j];
				bool canDestroy = System.Array.IndexOf(GameContext.arrItemCanDestroy, value) >= 0;
				if (canDestroy || System.Array.IndexOf(GameContext.arrItemBG, value) >= 0)
					Lay(tile, "map ", i, j);
				if (canDestroy)
				{
					Lay(item, "item ", i, j);
					ItemMap.numberItem++;
				}
				else if (System.Array.IndexOf(GameContext.arrItemUndestroy, value) >= 0)
					Lay(block, "undestroy ", i, j);
			}
		}
	}

	void Lay(GameObject prefab, string prefix, int i, int j)
	{
		GameObject obj = Instantiate(prefab, new Vector3((j - GameContext.maxJ / 2) * 0.5f, (GameContext.maxI / 2 - i) * 0.5f, 0), Quaternion.identity) as GameObject;
		obj.name = prefix + i + " " + j;
		obj.transform.parent = transform;
	}
}
