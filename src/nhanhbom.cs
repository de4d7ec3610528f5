using UnityEngine;

public class nhanhbom : MonoBehaviour {
    public int key = 0;
    // Use this for initialization
    void Start () {
		Destroy (this.gameObject, 0.4f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
