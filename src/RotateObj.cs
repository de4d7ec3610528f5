using UnityEngine;

public class RotateObj : MonoBehaviour {
	// Update is called once per frame
	void Update () {
		transform.RotateAround(transform.position, new Vector3(0, 0, 1f), 8*Time.deltaTime);
	 }
}
