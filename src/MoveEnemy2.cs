using UnityEngine;

/// <summary>
/// On every enemy: typeEnemy 1 kills the player on touch. A blast arm kills the enemy once.
/// </summary>
public class MoveEnemy2 : MonoBehaviour
{
	public int typeEnemy;
	private bool dead;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "nhanhbom" && !dead)
		{
			dead = true;
			typeEnemy = 0;
			GetComponent<Animator>().SetInteger("StateEnemy", 9);
			GetComponent<EnemyControler>().enabled = false;
			GameScreenControl.Instance.minusEnemy();
			Destroy(gameObject, 0.5f);
		}
	}
}
