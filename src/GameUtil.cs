/*
 * A plain helper, not a MonoBehaviour, kept as a lazy singleton. It parses grid coordinates from
 * names of the form "prefix i j" and animates dialogs with iTween while setting the shared dialog
 * and pause flags.
 */
using UnityEngine;
using System.Collections;

public class GameUtil
{
    private static GameUtil mInstance;
    public GameUtil()
	{
	}
	
	public static GameUtil Instance()
	{
		if (mInstance == null)
			mInstance = new GameUtil();
		return mInstance;
	}

	public int getI(GameObject obj)
	{
		return int.Parse(obj.name.Split(' ')[1]);
	}
	
	public int getJ(GameObject obj)
	{
		return int.Parse(obj.name.Split(' ')[2]);
	}

    /// <summary>
    /// The dialog opens at once, and the spring scale to 1 runs over 0.5 s.
    /// </summary>
    public void ShowDialog(GameObject dialog)
    {
        GameContext.isShowDialog = true;
        GameContext.isPause = true;
        dialog.SetActive(true);
        iTween.ScaleTo(dialog, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.5f, "speed", 3f, "easetype", iTween.EaseType.spring));
    }

    /// <summary>
    /// Must be run with StartCoroutine on a MonoBehaviour. isShowDialog clears at once, but the
    /// dialog stays active and isPause stays set until the 0.1 s wait ends.
    /// </summary>
    public IEnumerator HideDialog(GameObject dialog)
    {
        GameContext.isShowDialog = false;
        iTween.ScaleTo(dialog, iTween.Hash("scale", new Vector3(0.5f, 0.5f, 1), "time", 0.5f, "speed", 4f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(.1f);
        dialog.SetActive(false);
        GameContext.isPause = false;
    }

    public static void SaveCoin(int value)
    {
        PlayerPrefs.SetInt("TotalCoin", value);
    }
}
