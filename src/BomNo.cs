using UnityEngine;

public class BomNo : MonoBehaviour {
	private static int key;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.tag =="Player"){
			key = other.gameObject.GetComponent<Renderer>().sortingOrder;
			this.gameObject.GetComponent<Renderer>().sortingOrder = key + 1;

		}
	}
}
