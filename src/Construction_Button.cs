/*
 * Gives sprite buttons a press and hover scale effect and acts by GameObject name. The reset
 * button shows a confirm dialog over a fade, and ok clears the map through InitUserMap on the Main
 * Camera. Ok and cancel both hide the dialog and fade after 0.1 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Construction_Button : MonoBehaviour {

	private Vector3 currentScale;
	public GameObject fade; 
	public GameObject dialog; 
	private static Dictionary<string,int> ds;

	void Start () {
		// Every mouse handler offsets from this starting scale, so repeated events never add up.
		currentScale = this.gameObject.transform.localScale;
	}
	void OnMouseDown()
	{
		this.gameObject.transform.localScale = new Vector3 ( currentScale.x - 0.2f, currentScale.y - 0.2f, 1);
	}
	void OnMouseOver()
	{
		this.gameObject.transform.localScale = new Vector3 ( currentScale.x + 0.2f, currentScale.y + 0.2f, 1);
	}
	
	void OnMouseExit()
	{
		this.gameObject.transform.localScale = new Vector3 ( currentScale.x , currentScale.y , 1);
	}
	void OnMouseUp()
	{
		this.gameObject.transform.localScale = new Vector3 ( currentScale.x , currentScale.y , 1);
		this.gameObject.GetComponent<SpriteRenderer> ().color = Color.red;
	
		switch (this.gameObject.name) {
		case "btn_open": 
			break;
		case "btn_save": 
			break;
		case "btn_reset": 
			dialog.SetActive(true);
			fade.SetActive(true);
			break;
		case "btn_confirm_ok":
			GameObject.Find ("Main Camera").GetComponent<InitUserMap> ().ClearMap ();
			StartCoroutine(wait());
			break;
		case "btn_confirm_cancel":
			StartCoroutine(wait());
			break;

		default : 
			break;
		}
	}
	
	public IEnumerator wait()
	{
		yield return new WaitForSeconds (0.1f);
		dialog.SetActive (false);
		fade.SetActive (false);
	}
	
}
