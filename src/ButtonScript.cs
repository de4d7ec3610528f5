using UnityEngine;

public class ButtonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// OnMouseDown needs a collider on this object. A click advances to the next level.
	/// </summary>
	void OnMouseDown()
	{
		GameMananger.Instance.NextLevel();
	}
}
