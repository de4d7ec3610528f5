/*
 * Loads MainGame, and Home from it, and checks the parts around play through singletons such as
 * GameMananger, ShowAdmob and BackgroundMusic, reading the latest banner and interstitial through
 * their Last properties. Sound and music settings are saved under StateSound and StateMusic as
 * SoundManager.SOUND_ON or SOUND_OFF, and each toggle is checked both on screen and in
 * PlayerPrefs.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// What the MainGame scene does around play: sound and music (J14), ads (J15), the camera (J16), props (J26).
public class SceneTests : GameTest
{
	[Fact]
	public void SoundAndMusicTogglesCycleOffAndOn()
	{
		Load("MainGame");
		GameMananger gm = GameMananger.Instance;
		UIPlaySound button = Find("btnPause").GetComponent<UIPlaySound>();
		AudioSource music = gm.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);

		// Turning sound off also sets the pause button's UIPlaySound volume to 0.
		gm.changeSound();
		Assert.Equal("off sound", gm.spriteSound.spriteName);
		Assert.Equal(SoundManager.SOUND_OFF, PlayerPrefs.GetInt("StateSound"));
		Assert.Equal(0, button.volume);
		SoundManager.PlaySound(gm.clipWin);
		gm.changeSound();
		Assert.Equal("on sound", gm.spriteSound.spriteName);
		Assert.Equal(SoundManager.SOUND_ON, PlayerPrefs.GetInt("StateSound"));
		Assert.Equal(1, button.volume);
		Engine.Frame();
		// The sound played while off has left no One shot audio object, while one played with
		// sound on makes it at once.
		Assert.Null(Find("One shot audio"));
		SoundManager.PlaySound(gm.clipWin);
		Assert.NotNull(Find("One shot audio"));

		// The music toggle stops and restarts the AudioSource on GameMananger itself.
		gm.changeMusic();
		Assert.Equal("off music", gm.spriteMusic.spriteName);
		Assert.Equal(SoundManager.SOUND_OFF, PlayerPrefs.GetInt("StateMusic"));
		Assert.False(music.isPlaying);
		gm.changeMusic();
		Assert.Equal("on music", gm.spriteMusic.spriteName);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void BackgroundMusicFollowsTheSettingAndOutlivesTheScene()
	{
		// Saved as off before the load, the setting keeps BackgroundMusic silent; setMusic reads
		// it again later.
		PlayerPrefs.SetInt("StateMusic", SoundManager.SOUND_OFF);
		Load("MainGame");
		Assert.False(BackgroundMusic.Instance.GetComponent<AudioSource>().isPlaying);
		Do("button GameMananger.BackToMenu", "wait 0.1");
		Assert.Equal("Home", Application.loadedLevelName);
		PlayerPrefs.SetInt("StateMusic", SoundManager.SOUND_ON);
		BackgroundMusic.Instance.setMusic();
		Assert.True(BackgroundMusic.Instance.GetComponent<AudioSource>().isPlaying);
		// BackgroundMusic survived the change to Home, so loading MainGame again must still leave
		// just one.
		Engine.Load("MainGame");
		Engine.Frame();
		Assert.Single(Object.FindObjectsOfType<BackgroundMusic>());
	}

	[Fact]
	public void AdsShowHideReplaceAndDestroy()
	{
		Load("MainGame");
		BannerView banner = BannerView.Last;
		Assert.True(banner.IsShown);
		Assert.True(GameContext.isLoadedBanner);
		Assert.True(InterstitialAd.Last.IsLoaded());
		// hideBanner only hides the banner; SetTopBanner destroys it, and after showBanner the
		// latest banner is shown.
		ShowAdmob.Instance.hideBanner();
		Assert.False(banner.IsShown);
		ShowAdmob.Instance.SetTopBanner();
		Assert.True(banner.Destroyed);
		ShowAdmob.Instance.showBanner();
		Assert.True(BannerView.Last.IsShown);

		// The first call shows the interstitial; the second finds it not loaded and prints that it
		// is not ready.
		ShowAdmob.Instance.ShowInterstitial(2, 2);
		Assert.Equal(1, InterstitialAd.Last.ShownCount);
		ShowAdmob.Instance.ShowInterstitial(2, 2);
		Assert.Contains("Interstitial is not ready yet.", Printed);
		// With the game paused, no new interstitial is loaded after 59 s, but one is after 60 s.
		GameContext.isPause = true;
		Engine.Run(59f);
		Assert.False(InterstitialAd.Last.IsLoaded());
		Engine.Run(1f);
		Assert.True(InterstitialAd.Last.IsLoaded());
		ShowAdmob.Instance.DestroyInter();
		Assert.True(InterstitialAd.Last.Destroyed);

		// The next level's own ShowAdmob goes in its Awake and makes no banner: the live one's stays.
		BannerView live = BannerView.Last;
		// Removing the last enemy wins the level, so NextLevel loads MainGame again.
		GameContext.numberEnemy = 1;
		GameScreenControl.Instance.minusEnemy();
		Do("button GameMananger.NextLevel", "wait 0.1");
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.Same(live, BannerView.Last);
	}

	[Fact]
	public void CameraFollowsThePlayer()
	{
		Load("MainGame");
		// After the player moves, the camera matches its x and y and stays at z = -10.
		Do("wait 1.6", "joystick 90 0.5");
		Vector3 player = PlayerControler.Instance.transform.position, cam = Camera.main.transform.position;
		Assert.Equal(player.x, cam.x, 3);
		Assert.Equal(player.y, cam.y, 3);
		Assert.Equal(-10f, cam.z);
	}

	[Fact]
	public void PropsTurnAndDrawOverThePlayer()
	{
		Load("MainGame");
		Do("wait 1");
		// Both props have turned within 1 s; the flower check waits until 1.6 s, when the player
		// exists.
		Assert.True(Find("windmill").transform.eulerAngles.z > 7);
		Assert.True(Find("sun").transform.eulerAngles.z < 320);
		GameObject flower = Find("flower");
		Do("wait 0.6");
		Renderer player = PlayerControler.Instance.GetComponent<Renderer>();
		// Put on the player, the flower draws one sortingOrder above the player after a frame.
		flower.transform.position = PlayerControler.Instance.transform.position;
		Engine.Frame();
		Assert.Equal(player.sortingOrder + 1, flower.GetComponent<Renderer>().sortingOrder);
	}
}
