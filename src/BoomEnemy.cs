using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An enemy's bomb ("BomEnemy i j", named by EnemyControler). It goes off like the player's after its fuse, then lets
/// the enemy with the same key drop again.
/// </summary>
public class BoomEnemy : MonoBehaviour
{
	public GameObject nhanhbom, itemBonus;
	public int key;
	public int typeBoomEnemy;
	// The map objects in its reach.
	public List<GameObject> objAround;

	void Start()
	{
		objAround = BoomPlayer.Reach(GameUtil.Instance().getI(gameObject), GameUtil.Instance().getJ(gameObject), typeBoomEnemy);
		Invoke("BomNo", 2f);
	}

	// Takes the tiles in reach out of the enemies' targets.
	public void removeStand()
	{
		foreach (EnemyControler enemy in FindObjectsOfType<EnemyControler>())
			foreach (GameObject obj in objAround)
				enemy.objs.Remove(obj);
	}

	void BomNo()
	{
		BoomPlayer.Blast(gameObject, nhanhbom, itemBonus, typeBoomEnemy, key);
		foreach (EnemyControler enemy in FindObjectsOfType<EnemyControler>())
			if (enemy.key == key)
				enemy.isFireBoom = true;
	}
}
