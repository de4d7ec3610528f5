/*
 * Scales a bomb button's GUITexture inset to the screen width. On a tap it asks PlayerControler to
 * start a bomb, unless the player is dead or a dialog is shown. Taps reach it through an EasyTouch
 * event and through a per-frame touch check.
 */
using UnityEngine;

public class ButtonBoom : MonoBehaviour {
	
	GUITexture guiTexture; 
	Rect size;
	float ratio;
	float origW = 610;
	float origH = 610;
	
	// Use this for initialization
	void Start () {
		guiTexture = GetComponent<GUITexture>();
		ratio=3*Screen.width/(float)(4*Screen.height);
		
		size = guiTexture.pixelInset;
		// Both axes use the width factor, so the inset keeps its proportions. On a 1220-pixel-wide
		// screen every inset value doubles (1220 / 610 = 2).
		float resizeWidth = Screen.width / origW;
		float resizeHeight = Screen.width / origW;
		size.x = size.x * resizeWidth;
		size.y = size.y * resizeHeight;
		size.width = size.width * resizeWidth;
		size.height = size.height * resizeHeight;
		guiTexture.pixelInset = size;
		
	}
	/// <summary>
	/// Subscribing in OnEnable and unsubscribing in OnDisable stops the static EasyTouch event from
	/// calling a disabled or destroyed button.
	/// </summary>
	void OnEnable (){
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	
	void OnDisable (){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}
	void On_SimpleTap(Gesture gesture){
		if(gesture.pickObject == this.gameObject && GameContext.playerDie == false && GameContext.isShowDialog == false)
		{
			PlayerControler.Instance.InitBoom();
			
		}
	}
	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 0 || Input.GetMouseButtonUp(0)) {
			foreach(Touch t in Input.touches) {
				if (gameObject.GetComponent<GUITexture>().HitTest(t.position)) {
					if (t.phase == TouchPhase.Began && GameContext.playerDie == false && GameContext.isShowDialog == false)
					{
						PlayerControler.Instance.InitBoom();
					}
					if(t.phase == TouchPhase.Ended)
					{
					}
				}
			}
		}
	}
}
