/*
 * Turns the object about its local z axis by speed degrees per step, about 60 steps a second. The
 * loop runs only while the object is enabled.
 */
using System.Collections;
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public float speed;

	Transform trans;
	Vector3 rotation;

	void Start ()
	{
		trans = transform;
		rotation = trans.localRotation.eulerAngles;
	}

	void OnEnable ()
	{
		StartCoroutine ("UpdateRotate");
	}
	void OnDisable ()
	{
		StopCoroutine ("UpdateRotate");
	}

	IEnumerator UpdateRotate ()
	{
		while (true) {
			yield return new WaitForSeconds (1f / 60f);
			rotation.z -= speed;
			trans.localRotation = Quaternion.Euler (rotation);
		}
	}
}
