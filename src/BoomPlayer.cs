using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's bomb ("BoomPlayer i j"). It goes off after its fuse, or, while the remote bomb is active, only when
/// BomNo is called. Blast is shared with BoomEnemy.
/// </summary>
public class BoomPlayer : MonoBehaviour
{
	public GameObject nhanhbom, itemBonus;
	private int key;
	private bool fired;

	void Start()
	{
		key = PlayerControler.Instance.key;
		if (!GameContext.isRemoteBomb)
			Invoke("BomNo", 2f);
	}

	public void BomNo()
	{
		if (fired)
			return;
		fired = true;
		Blast(gameObject, nhanhbom, itemBonus, GameContext.typeBomPlayer, key);
		// The bomb comes back to the player, but not after the win, which has carried the count over already.
		if (GameContext.gameWin)
			return;
		GameContext.numberInitBom++;
		if (PlayerControler.Instance)
			PlayerControler.Instance.curNumberBoom = GameContext.numberInitBom;
	}

	/// <summary>
	/// Lays the blast arms on the bomb's cell and up to reach cells along its row and column. An arm stops at a block
	/// or the edge; a destructible item in reach is destroyed, its cell turns walkable and may leave an item bonus
	/// with the owner's key. Then the bomb's cell is walkable again and the bomb goes.
	/// </summary>
	public static void Blast(GameObject bomb, GameObject arm, GameObject bonus, int reach, int key)
	{
		GameContext.boomNo = true;
		foreach (GameObject obj in Reach(GameUtil.Instance().getI(bomb), GameUtil.Instance().getJ(bomb), reach))
		{
			if (obj.tag == "undestroy")
				continue;
			Vector3 pos = obj.transform.position;
			Instantiate(arm, pos, Quaternion.identity);
			if (obj.tag == "itemmap")
			{
				int i = GameUtil.Instance().getI(obj), j = GameUtil.Instance().getJ(obj);
				Destroy(obj);
				GameContext.SetValueMatrix(GameContext.curLevelMap, i, j, 0);
				if (Random.Range(0, 3) == 0)
				{
					GameObject b = Instantiate(bonus, pos, Quaternion.identity) as GameObject;
					b.name = "itembonus " + i + " " + j;
					b.GetComponent<ItemBonus>().index = Random.Range(1, 11);
					b.GetComponent<ItemBonus>().key = key;
					GameContext.numberItemBonus++;
					GameContext.isItemBonus = true;
				}
			}
		}
		GameContext.SetValueMatrix(GameContext.curLevelMap, GameUtil.Instance().getI(bomb), GameUtil.Instance().getJ(bomb), 0);
		// The enemies learn the cells the blast opened.
		foreach (EnemyControler enemy in FindObjectsOfType<EnemyControler>())
			enemy.GetListItemMap();
		Destroy(bomb);
	}

	// The map objects in a blast's reach: the bomb's tile, then along each arm the tiles up to the first item or
	// block, that one included.
	public static List<GameObject> Reach(int i, int j, int reach)
	{
		List<GameObject> list = new List<GameObject> { GameObject.Find("map " + i + " " + j) };
		int[] di = { -1, 1, 0, 0 }, dj = { 0, 0, -1, 1 };
		for (int d = 0; d < 4; d++)
		{
			for (int k = 1; k <= reach; k++)
			{
				int a = i + di[d] * k, b = j + dj[d] * k;
				if (a < 0 || b < 0 || a >= GameContext.maxI || b >= GameContext.maxJ)
					break;
				string cell = a + " " + b;
				GameObject obj = GameObject.Find("undestroy " + cell) ?? GameObject.Find("item " + cell) ?? GameObject.Find("map " + cell);
				list.Add(obj);
				if (obj.tag != "background")
					break;
			}
		}
		return list;
	}
}
