using UnityEngine;

/// <summary>
/// On every map object DrawMap lays: index 1 a walkable tile, 2 a destructible item, 3 a block.
/// </summary>
public class ItemMap : MonoBehaviour
{
	public int index;
	public static int numberItem;
}
