using UnityEngine;

/// <summary>
/// A bonus left by a blast: index is its type (1..10, see PlayerControler), key the bomb owner's key.
/// </summary>
public class ItemBonus : MonoBehaviour
{
	public int key;
	public int index;
}
