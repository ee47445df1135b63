/*
 * Drives a menu with three screens, "Main", "Modes" and "Levelselect", held in currentScreen, and
 * slides panels in and out with TweenPosition tweens. Start restores the sound state from
 * PlayerPrefs. If UIController.backFromGame is set, it jumps straight to mode selection; otherwise
 * it requests interstitial ads. Button handlers play a tap sound, save choices such as MODE to
 * PlayerPrefs and start EnableModes, which waits a second and then brings in the next panel.
 * canPressBack gates the back button: each transition clears it, and EnableBack sets it again when
 * a tween finishes. LevelSelected loads a scene asynchronously while rotating hint text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ChartboostSDK;
using GssAdSdk;


public class MainMenu : MonoBehaviour
{
	public GameObject logo;
	public GameObject SoundBtn, MusicBtn;
	public Texture[] SoundText;
	AudioSource btnTap;
	public GameObject[]	buttons;
	/// <summary>
	/// Tells BackBtnPressed which screen it is leaving; only BackBtnPressed reads it.
	/// </summary>
	string currentScreen = "Main"; 
	public GameObject Loading,LevelSelection,ModeSelection,CrosspromoImage,PrivacyBtn;
	public Image BlackImage;
	public GameObject BGSound;
	AsyncOperation async;
	int  lvlNum;
	/// <summary>
	/// Back presses made while this is false are ignored, so the back button does nothing while a
	/// panel is still moving.
	/// </summary>
	bool canPressBack = false;

	GameObject[] LevelButtons;
	int UnlockedLevel;
	public GameObject LevelBtnParent;
	string[] HintTexts;
	public Text LoadingText;
	void Start ()
	{
		Time.timeScale = 1f;
		// Fades the black overlay to fully transparent almost at once, ignoring timeScale.
		BlackImage.CrossFadeAlpha(0f,0.01f,true);
		PlayerPrefs.SetInt("LevelSelected",1);
		LevelButtons = new GameObject[16];
		Time.timeScale = 1f;

		// Writes the stored value back so a first run saves the default of 1; the later
		// GetInt("Sound") calls have no default and would otherwise read 0.
		PlayerPrefs.SetInt ("Sound", PlayerPrefs.GetInt ("Sound", 1));
		btnTap = GameObject.Find("BtnTap").GetComponent<AudioSource>();
		MelrovikAds.destroyBanners();
		if (GameObject.Find ("BGsound")) {
			GameObject.Find ("BGsound").transform.position = GameObject.Find ("Main Camera").transform.position;
		}
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			if (GameObject.Find ("BGsound")) {
				if (!GameObject.Find ("BGsound").GetComponent<AudioSource> ().isPlaying) {
					GameObject.Find ("BGsound").GetComponent<AudioSource> ().Play ();
				} else {
					// Music is already playing, so a TweenVolume is added that ramps volume from
					// 0.2 to 1 over 1.5 seconds; RemoveTweenVol destroys it one second later.
					GameObject.Find ("BGsound").AddComponent<TweenVolume> ();
					GameObject.Find ("BGsound").GetComponent<TweenVolume> ().from=0.2f;
					GameObject.Find ("BGsound").GetComponent<TweenVolume> ().to=1f;
					GameObject.Find ("BGsound").GetComponent<TweenVolume> ().duration=1.5f;
					GameObject.Find ("BGsound").GetComponent<TweenVolume> ().PlayForward();
				StartCoroutine ("RemoveTweenVol");
				}
				// Index 1 of SoundText is the texture for sound on, index 0 the one for sound off.
				SoundBtn.GetComponent<RawImage> ().texture = SoundText [1];
			}

		} else {
			SoundBtn.GetComponent<RawImage> ().texture = SoundText [0];
			if (GameObject.Find ("BGsound")) {
				GameObject.Find ("BGsound").GetComponent<AudioSource> ().Stop ();
			}
		}
		canPressBack =false;
		// Coming back from a game skips the main screen: the intro tweens are disabled and the
		// mode panel arrives after EnableModes' one-second wait. The flag is cleared so a later
		// load of this scene shows the normal menu.
		if(UIController.backFromGame)
		{
			CrosspromoImage.SetActive(false);
			PrivacyBtn.SetActive(false);
			UIController.backFromGame = false;
			logo.GetComponent<TweenPosition>().enabled = false;
			logo.GetComponent<TweenRotation>().enabled = false;
			buttons[0].GetComponent<TweenPosition>().enabled = false;
			buttons[1].GetComponent<TweenPosition>().enabled = false;
			buttons[2].GetComponent<TweenPosition>().enabled = false;
			buttons[5].GetComponent<TweenPosition>().enabled = false;
			buttons [2].GetComponent<TweenPosition> ().onFinished.Add (new EventDelegate (this, "EnableBack"));
			buttons [4].GetComponent<TweenPosition> ().PlayForward ();
			StartCoroutine ("EnableModes","mode");
		}
		else
		{
			if(LoadingTimer.iterator!=0)
			{
				BGSound.SetActive(true);
			}
			print("ShowingMenuAd");
			AlternateAdCall.CallInterstitialAd("MainMenu");
			// Polls every 0.4 seconds, starting after 0.1, until callChartAds shows an
			// interstitial.
			InvokeRepeating("callChartAds",0.1f,0.4f);
		}

	}
	/// <summary>
	/// Shows a ready default-location interstitial and stops the polling; otherwise asks for one to
	/// be cached so a later poll can show it. Polling never stops unless an ad is shown.
	/// </summary>
	void callChartAds()
	{

		if(Chartboost.hasInterstitial(CBLocation.Default))
		{
			Chartboost.showInterstitial(CBLocation.Default);
			CancelInvoke("callChartAds");

		}
		else
		{
			Chartboost.cacheInterstitial(CBLocation.Default);

		}
	}
	void EnableBack()
	{
		canPressBack =true;
	}
	/// <summary>
	/// Removes the volume tween added in Start after it has run for one second.
	/// </summary>
	IEnumerator RemoveTweenVol()
	{
		yield return new WaitForSeconds(1f);
		Destroy(GameObject.Find ("BGsound").GetComponent<TweenVolume>());
	}
	/// <summary>
	/// "mode" brings in the mode panel. Any other value brings in the level panel and refreshes its
	/// buttons for the saved MODE, which defaults to "EASY". canPressBack stays false until the
	/// incoming panel's tween calls EnableBack.
	/// </summary>
	IEnumerator EnableModes(string param)
	{
		canPressBack =false;
		yield return new WaitForSeconds(1f);
		if(param == "mode")
		{
			ModeSelection.GetComponent<TweenPosition>().PlayForward();
			ModeSelection.GetComponent<TweenPosition>().onFinished.Add (new EventDelegate (this, "EnableBack"));
			currentScreen="Modes";
		}
		else
		{
			LevelSelection.GetComponent<TweenPosition>().PlayForward();
			LevelSelection.GetComponent<TweenPosition>().onFinished.Add (new EventDelegate (this, "EnableBack"));
			CheckUnlockedLevels(PlayerPrefs.GetString("MODE","EASY"));
			currentScreen="Levelselect";
		}
	}
	/// <summary>
	/// The sender's name, "easy", "medium" or "hard", picks the MODE string; any other name keeps
	/// the mode saved earlier. MODE also names the pref that CheckUnlockedLevels reads.
	/// </summary>
	public void ModeSelect(GameObject sender)
	{
		canPressBack= false;
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		MelrovikAds.getBanner("LevelSelection",MelrovikAds.BannerTopLeftPosition,true);
		currentScreen="Levelselect";
		print (sender.name);
		switch(sender.name)
		{
		case "easy" :
		{
			PlayerPrefs.SetString("MODE","EASY");
			break;
		}
		case "medium" :
		{
			PlayerPrefs.SetString("MODE","MEDIUM");
			break;
		}
		case "hard" :
		{
			PlayerPrefs.SetString("MODE","HARD");
			break;
		}
		

		}
		ModeSelection.GetComponent<TweenPosition>().PlayReverse();
		ModeSelection.GetComponent<TweenPosition>().onFinished.Add (new EventDelegate (this, "EnableBack"));
		// The mode panel slides out now, and the level panel slides in one second later.
		StartCoroutine ("EnableModes","level");


	}
	/// <summary>
	/// Slides the logo and buttons 0, 1, 2 and 5 off by reversing their tweens, slides buttons[4]
	/// in, and opens the mode panel. The Loading overlay shows for four seconds, then wait hides
	/// it.
	/// </summary>
	public void PlayBtnPressed ()
	{
		CrosspromoImage.SetActive(false);
		PrivacyBtn.SetActive(false);
		canPressBack = false;

		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		if (GameObject.Find ("BGsound")) {
			GameObject.Find ("BGsound").transform.parent = null;
		}
		logo.GetComponent<TweenPosition>().PlayReverse();
		logo.GetComponent<TweenRotation>().PlayReverse();
		currentScreen="Modes";

		buttons [0].GetComponent<TweenPosition> ().PlayReverse ();
		buttons [1].GetComponent<TweenPosition> ().PlayReverse ();
		buttons [2].GetComponent<TweenPosition> ().PlayReverse ();
		buttons [5].GetComponent<TweenPosition> ().PlayReverse ();
		buttons [2].GetComponent<TweenPosition> ().onFinished.Add (new EventDelegate (this, "EnableBack"));
		buttons [4].GetComponent<TweenPosition> ().PlayForward ();
		StartCoroutine ("EnableModes","mode");
		Loading.SetActive(true);
		AlternateAdCall.CallInterstitialAd("LevelSelection");
		StartCoroutine(wait());
	}
	IEnumerator wait()
	{
		yield return new WaitForSeconds(4);
		Loading.SetActive(false);
	}

	public void RateBtnPressed ()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
	}

	public void MoreGameBtnPressed ()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");

	}
		
	/// <summary>
	/// The tap sound plays before the toggle, so it is heard when turning sound off but not when
	/// turning it on. Off hides the icon with a null texture and zero alpha. The music object is
	/// not stopped here.
	/// </summary>
	public void SoundBtnPressed ()
	{
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			PlayerPrefs.SetInt ("Sound", 0);
			SoundBtn.GetComponent<RawImage> ().texture = null;
			SoundBtn.GetComponent<RawImage> ().color = new Color (1f, 1f, 1f, 0);
		} else {
			PlayerPrefs.SetInt ("Sound", 1);
			SoundBtn.GetComponent<RawImage> ().texture = SoundText [1];
				SoundBtn.GetComponent<RawImage> ().color = new Color (1f, 1f, 1f, 1);
		}
	}
	/// <summary>
	/// Works like the sound toggle, but also stops or plays BGsound. The first check has no
	/// default, so before Music is ever saved it reads 0 and no tap sound plays.
	/// </summary>
	public void MusicBtnPressed ()
	{
		if (PlayerPrefs.GetInt ("Music") == 1) {
			btnTap.Play ();
		}
		if (PlayerPrefs.GetInt ("Music", 1) == 1) {
			PlayerPrefs.SetInt ("Music", 0);
			MusicBtn.GetComponent<RawImage> ().texture = null;
			MusicBtn.GetComponent<RawImage> ().color = new Color (1f, 1f, 1f, 0);
			if (GameObject.Find ("BGsound")) {
				GameObject.Find ("BGsound").GetComponent<AudioSource> ().Stop ();
			}
		} else {
			PlayerPrefs.SetInt ("Music", 1);
			MusicBtn.GetComponent<RawImage> ().texture = SoundText [1];
			MusicBtn.GetComponent<RawImage> ().color = new Color (1f, 1f, 1f, 1);
			if (GameObject.Find ("BGsound")) {
				GameObject.Find ("BGsound").GetComponent<AudioSource> ().Play ();
			}
		}
	}
	/// <summary>
	/// sceneIndex is a build scene index passed to LoadLevelAsync. Banners are removed and rotating
	/// hints start while the scene loads.
	/// </summary>
	public void LevelSelected (int sceneIndex)
	{

		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		MelrovikAds.destroyBanners();
		CrosspromoImage.SetActive(false);
		PrivacyBtn.SetActive(false);
		MelrovikAds.getInterestitial("Loading");
		// Stored in a field because LoadNextLevelAnim takes no argument.
		lvlNum = sceneIndex;

		StartCoroutine (LoadNextLevelAnim ());
		Loading.SetActive(true);
		StartCoroutine(setLoadingHints());
			
	}
	/// <summary>
	/// Starts loading scene lvlNum in the background and finishes when the load completes and the
	/// new scene replaces this one.
	/// </summary>
	IEnumerator LoadNextLevelAnim()
	{

		async = Application.LoadLevelAsync(lvlNum);
		yield return async;
	}
	public void BackBtnPressed (GameObject backBtn)
	{

		print("Can Press Back " + canPressBack);
		// Presses made while a tween is running, or before any EnableBack call, are dropped here.
		if(!canPressBack)
			return;
		print("currentScreen " + currentScreen);
		if (PlayerPrefs.GetInt ("Sound") == 1) {
			btnTap.Play ();
		}
		canPressBack= false;
		// From the mode screen it goes back to the main screen: it requests a main-menu ad, shows
		// the cross-promo image and privacy button again, slides the logo and buttons 0–2 and 5
		// back in, and slides the mode panel and the back button out.
		if (currentScreen == "Modes") {
			print("Back From Modes");
			currentScreen="Main";
			AlternateAdCall.CallInterstitialAd("MainMenu");
			CrosspromoImage.SetActive(true);
			PrivacyBtn.SetActive(true);
			logo.GetComponent<TweenPosition> ().PlayForward ();
			logo.GetComponent<TweenRotation> ().PlayForward ();
			ModeSelection.GetComponent<TweenPosition>().PlayReverse();
			ModeSelection.GetComponent<TweenPosition>().onFinished.Add (new EventDelegate (this, "EnableBack"));
			for (int a = 0; a < 3; a++) {
				buttons [a].GetComponent<TweenPosition> ().PlayForward ();
			}
			buttons [5].GetComponent<TweenPosition> ().PlayForward ();
			buttons [2].GetComponent<TweenPosition> ().onFinished.Add (new EventDelegate (this, "EnableBack"));
			backBtn.GetComponent<TweenPosition> ().PlayReverse ();
		} 

		else if (currentScreen == "Levelselect") {
			MelrovikAds.destroyBanners();
			currentScreen="Modes";
			print("Back From selection");
			LevelSelection.GetComponent<TweenPosition>().PlayReverse();
			LevelSelection.GetComponent<TweenPosition>().onFinished.Add (new EventDelegate (this, "EnableBack"));
			ModeSelection.GetComponent<TweenPosition>().PlayForward();
			ModeSelection.GetComponent<TweenPosition>().onFinished.Add (new EventDelegate (this, "EnableBack"));
		}

	}

	/// <summary>
	/// The pref named by mode holds the highest unlocked level, default 1. Only the
	/// first nine children are checked. For example, a value of 3 enables buttons 1–3 and shows
	/// "unlock" on buttons 4–9.
	/// </summary>
	void CheckUnlockedLevels (string mode)
	{
		UnlockedLevel = PlayerPrefs.GetInt (mode, 1);
		for (int a = 0; a < 9; a++) {
			// a is zero-based and a + 1 is the level number, so with UnlockedLevel 3, a = 2 is the
			// last enabled button.
			LevelButtons [a] = LevelBtnParent.transform.GetChild (a).gameObject;
			if (a + 1 <= UnlockedLevel) {
				LevelBtnParent.transform.GetChild (a).gameObject.GetComponent<Button> ().interactable = true;
				LevelBtnParent.transform.GetChild (a).FindChild ("unlock").gameObject.SetActive (false);
			} else {
				LevelBtnParent.transform.GetChild (a).gameObject.GetComponent<Button> ().interactable = false;
				LevelBtnParent.transform.GetChild (a).FindChild ("unlock").gameObject.SetActive (true);
			}
		}
	}
	/// <summary>
	/// Picks a hint at random; Range's upper bound is exclusive, so r is 0 to 4. Every seven
	/// seconds it starts itself again, so hints keep changing, possibly repeating, until this
	/// object is destroyed with the scene.
	/// </summary>
	IEnumerator setLoadingHints()
	{
		HintTexts = new string[5];
		HintTexts[0]="Hint : See Map For the targets";
		HintTexts[1]="Hint : Some people are on the bridge, there is a specific path for the bridge";
		HintTexts[2]="Hint : Get into car after interacting with people to find next targets";
		HintTexts[3]="Hint : Go near the car and press button to get into the car";
		HintTexts[4]="Hint : Press and hold shoot button to fire continously";
		int r = Random.Range(0,5);
		LoadingText.text= HintTexts[r];
		yield return new WaitForSeconds(7);
		StartCoroutine(setLoadingHints());
	}
}
