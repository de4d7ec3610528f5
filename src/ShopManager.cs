using UnityEngine;
using System.Collections;

/// <summary>
/// Coins, the short notifications and the remote bomb button.
/// </summary>
public class ShopManager : MonoBehaviour
{
	public UILabel notification;
	public GameObject btnRemoteBomb;
	private static ShopManager mInstance;

	public static ShopManager Instance
	{
		get
		{
			if (mInstance == null)
				mInstance = (ShopManager)FindObjectOfType(typeof(ShopManager));
			return mInstance;
		}
	}

	void Start()
	{
		// The remote bomb carries over to the next level.
		btnRemoteBomb.SetActive(GameContext.isRemoteBomb);
	}

	public void AddCoin(int value)
	{
		GameUtil.SaveCoin(PlayerPrefs.GetInt("TotalCoin") + value);
	}

	private int notificationsShown;

	public IEnumerator showNotification(string text)
	{
		int shown = ++notificationsShown;
		notification.text = text;
		notification.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		// A later notification keeps the label for its own 1.5 s.
		if (shown == notificationsShown)
			notification.gameObject.SetActive(false);
	}

	public void ActiveRemoteBomb()
	{
		GameContext.isRemoteBomb = true;
		btnRemoteBomb.SetActive(true);
	}

	public void DeactivateRemoteBomb()
	{
		GameContext.isRemoteBomb = false;
		btnRemoteBomb.SetActive(false);
	}
}
