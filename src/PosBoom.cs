/*
 * Tracks the background cell under this object: entering a "background" trigger stores that cell,
 * reads its i and j through GameUtil and renames itself. BoomPosition returns the stored cell, or
 * null before any trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class PosBoom : MonoBehaviour {


	private GameObject posBoom;
	public int i;
	public int j;
	private static PosBoom mInstance;
	public List<Collider> listTrigger;
	public static PosBoom Instance
	{
		get {
			if(mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(PosBoom)) as PosBoom;
			}
			return mInstance;
		}
	}
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "background")
		{
			posBoom = other.gameObject;
			i = GameUtil.Instance().getI(posBoom);
			j = GameUtil.Instance().getJ(posBoom);
			name = "posboom " + i + " " + j;
		}
	}

	void OnTriggerExit(Collider other){


	}

	public GameObject BoomPosition()
	{
		return posBoom;
	}

}
