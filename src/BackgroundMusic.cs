/*
 * Keeps one music AudioSource alive across scenes and plays or pauses it from the saved StateMusic
 * preference. Copies created by later scene loads destroy themselves in Awake.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {
	private int stateSound = 0;
	private int stateMusic = 0;
	AudioSource _as;
	
	void Awake(){
		if (mInstance) {    
			Destroy(this.gameObject);
		} else {
			mInstance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}
	
	private static BackgroundMusic mInstance;
	
	public static BackgroundMusic Instance {
		get { if (mInstance == null) { mInstance = FindObjectOfType(typeof(BackgroundMusic)) as BackgroundMusic; } return mInstance; }
	}
	
	void Start () {
		_as = this.gameObject.GetComponent<AudioSource>();
		setMusic();
	} 
	public void setMusic(){
		// A missing key reads as 0, which plays the music, so music is on by default.
		stateMusic = PlayerPrefs.GetInt("StateMusic");
		if (stateMusic == 0) {
			_as.Play();
		}
		if (stateMusic == SoundManager.SOUND_OFF) {
			_as.Pause();
		}
		if(stateMusic == SoundManager.SOUND_ON) {
			_as.Play();
		}
	}
	
	public void MuteMusic(){

		_as.Pause();
	}
	
	public void PlayMusic(){
		_as.Play();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
