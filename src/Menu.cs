/*
 * Runs the main menu: Start launches a coroutine that downloads a JSON ad feed and its images,
 * then restores the sound state, creates a bottom banner and restores the control toggles.
 * Settings are kept in PlayerPrefs as 1/0 ints under "Sound Settings", "Buttons" and "Tilt". The
 * feed is parsed into Reklam, and the chosen entries become sprites for adImage and adImageSmall.
 * The "AtTheBegin" flag gates loading: pause and quit set it to 1, and a completed load sets it to
 * 0. randomAd is shared between the coroutine and AcceptJsonAd, so a click opens the entry that
 * was shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using System.Collections.Generic;
using EasyJSON;

using MadLevelManager;


public class Menu : MonoBehaviour {
	
	
	private bool isSoundOn;
	private bool isControlsOn;
	public Image soundON,soundOFF;
	public Toggle btn,tilt;
	/// <summary>
	/// Static, so every Menu instance shares one banner; AdMobBanner destroys the old one before
	/// replacing it.
	/// </summary>
	public static BannerView bannerView;
	/// <summary>
	/// Compared with the feed's invisibleIn; when they are equal, the large ad stays hidden.
	/// </summary>
	public string thisgame;

	/// <summary>
	/// Mirrors the feed: playerprefs names a key that marks this feed as already seen, and
	/// reklamlar holds the ad entries.
	/// </summary>
	public class Reklam {
		public string invisibleIn;
		public string playerprefs;
		public List<Content> reklamlar = new List<Content>();
		/// <summary>
		/// Used as the exclusive upper bound for Random.Range.
		/// </summary>
		public int quantity {get { return reklamlar.Count; }} 
	}
	public class Content {
		public string image;
		public string link;
	}

	Reklam wwwReklam;
	bool isReady,showOwnAd;
	int randomAd;

	
	
	
	public Image adImage,adImageSmall;
	//Json Ads
	void Start () {
		// The download runs across frames, so the three calls below finish before the ad arrives.
		StartCoroutine("JsonInit");
		SoundSettingsInit ();
		AdMobBanner ();
		ControlsInit ();
	}

	void ControlsInit(){
		// With neither key stored, buttons become the default. If both keys are 1, Tilt wins. If
		// both are 0, no branch changes the toggles.
		if (!PlayerPrefs.HasKey ("Buttons") && !PlayerPrefs.HasKey ("Tilt")) {
			PlayerPrefs.SetInt ("Buttons",1);
			PlayerPrefs.SetInt ("Tilt",0);
			btn.isOn = true;
			tilt.isOn = false;
		} else if (PlayerPrefs.GetInt ("Tilt") == 1) {
			btn.isOn = false;
			tilt.isOn= true;
		} else if (PlayerPrefs.GetInt ("Buttons") == 1) {
			btn.isOn = true;
			tilt.isOn = false;
		}
	}

	/// <summary>
	/// Each setter writes only its own key and never clears the other one.
	/// </summary>
	public void SetButtons (bool isChecked){
		if (isChecked) {
			PlayerPrefs.SetInt ("Buttons", 1);
		} else {
			PlayerPrefs.SetInt ("Buttons", 0);
		}
	}
	public void SetTilt (bool isChecked){
		if (isChecked) {
			PlayerPrefs.SetInt ("Tilt", 1);
		} else {
			PlayerPrefs.SetInt ("Tilt", 0);
		}
	}


	//Menu Buttons
	public void PlayButton (){

		MadLevel.LoadLevelByName ("Level Select");
	}

	public void SoundButton (){
		// Flips between 1 and 0; any other stored value leaves everything unchanged.
		if (PlayerPrefs.GetInt ("Sound Settings")==1) {
			AudioListener.pause = true;
			isSoundOn = false;
			PlayerPrefs.SetInt ("Sound Settings", 0);
			soundOFF.gameObject.SetActive (true);
			soundON.gameObject.SetActive (false);

		} else if (PlayerPrefs.GetInt ("Sound Settings") == 0) {
			AudioListener.pause = false;
			isSoundOn = true;
			PlayerPrefs.SetInt ("Sound Settings", 1);
			soundOFF.gameObject.SetActive (false);
			soundON.gameObject.SetActive (true);
		}
	}
	public void RateButton (){
		Application.OpenURL ("market://details?id=com.Landalor.eurobus2016");
	}
	public void ExitButton(){
		Application.Quit ();
	}
	

	//Ads Functions
	void UnityAdShow(){
		if (Advertisement.isReady (null)) {
			// The result callback only logs the outcome.
			var options = new ShowOptions { pause = true, resultCallback = result => { 
					Debug.Log (result.ToString ());
					return;
				}
			}; 
			Advertisement.Show (null, options);
		}
	}
	void AdMobBanner(){
		if (bannerView != null)
			bannerView.Destroy ();
		bannerView = new BannerView("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		
		bannerView.LoadAd(request);
		bannerView.Show ();
	}
	
	

	void SoundSettingsInit () {
		if (!PlayerPrefs.HasKey ("Sound Settings")) {
			// The first run stores sound as on.
			PlayerPrefs.SetInt ("Sound Settings", 1);		
			isSoundOn = true;
			soundOFF.gameObject.SetActive (false);
			soundON.gameObject.SetActive (true);

		} else if (PlayerPrefs.GetInt ("Sound Settings") == 1) {
			AudioListener.pause = false;
			isSoundOn = true;
			soundOFF.gameObject.SetActive (false);
			soundON.gameObject.SetActive (true);

		} else if (PlayerPrefs.GetInt ("Sound Settings") == 0) {
			AudioListener.pause = true;
			isSoundOn = false;
			soundOFF.gameObject.SetActive (true);
			soundON.gameObject.SetActive (false);

		}
	}

	IEnumerator JsonInit () {
		
		WWW www = new WWW("http://www.adfeed.example/LandscapeAndroid.json");
		yield return www;
		// Parses the downloaded text into the feed object.
		wwwReklam = Serializer.Deserialize<Reklam>(www);
		
		// Loads ads only when the flag is missing (first run) or 1 (after pause or quit). When it
		// is 0, isReady stays false and no ad appears.
		if (!PlayerPrefs.HasKey ("AtTheBegin")) {
			PlayerPrefs.SetInt ("AtTheBegin", 1);
			
			// The first time this feed's key is seen, entry 0 fills both frames. Later, a random
			// entry fills the large frame and entry 0 the small one.
			if (!PlayerPrefs.HasKey (wwwReklam.playerprefs)) {
				PlayerPrefs.SetInt (wwwReklam.playerprefs, 1);
				WWW adimg = new WWW(wwwReklam.reklamlar[0].image);
				yield return adimg;
				isReady = true; showOwnAd = true;
				Texture2D adTexture = adimg.texture;
				Rect rec = new Rect(0,0,adTexture.width,adTexture.height);
				// Pivot at the bottom-left, at 0.01 pixels per unit.
				adImage.sprite =	Sprite.Create(adTexture, rec, new Vector2(0,0), 0.01f);
				adImageSmall.sprite =	Sprite.Create(adTexture, rec, new Vector2(0,0), 0.01f);			} else {
				// The int overload excludes the maximum, so a quantity of 3 gives 0, 1 or 2.
				randomAd = Random.Range(0,wwwReklam.quantity);
				WWW adimg = new WWW(wwwReklam.reklamlar[randomAd].image);
				yield return adimg;
				WWW adimgSmall = new WWW(wwwReklam.reklamlar[0].image);
				yield return adimgSmall;
				isReady = true; showOwnAd = true;
				Texture2D adTexture = adimg.texture, adTextureSmall = adimgSmall.texture;
				Rect rec = new Rect(0,0,adTexture.width,adTexture.height);
				Rect recSmall = new Rect(0,0,adTextureSmall.width,adTextureSmall.height);
				adImage.sprite =	Sprite.Create(adTexture, rec, new Vector2(0,0), 0.01f);
				adImageSmall.sprite =	Sprite.Create(adTextureSmall, recSmall, new Vector2(0,0), 0.01f);
			}
			// Prevents a reload when Menu starts again, until pause or quit sets the flag back to
			// 1.
			PlayerPrefs.SetInt ("AtTheBegin", 0);
		} else if (PlayerPrefs.GetInt ("AtTheBegin") == 1) {
			
			if (!PlayerPrefs.HasKey (wwwReklam.playerprefs)) {
				PlayerPrefs.SetInt (wwwReklam.playerprefs, 1);
				WWW adimg = new WWW(wwwReklam.reklamlar[0].image);
				yield return adimg;
				isReady = true; showOwnAd = true;
				Texture2D adTexture = adimg.texture;
				Rect rec = new Rect(0,0,adTexture.width,adTexture.height);
				adImage.sprite =	Sprite.Create(adTexture, rec, new Vector2(0,0), 0.01f);
				adImageSmall.sprite =	Sprite.Create(adTexture, rec, new Vector2(0,0), 0.01f);			} else {
				randomAd = Random.Range(0,wwwReklam.quantity);
				WWW adimg = new WWW(wwwReklam.reklamlar[randomAd].image);
				yield return adimg;
				WWW adimgSmall = new WWW(wwwReklam.reklamlar[0].image);
				yield return adimgSmall;
				isReady = true; showOwnAd = true;
				Texture2D adTexture = adimg.texture, adTextureSmall = adimgSmall.texture;
				Rect rec = new Rect(0,0,adTexture.width,adTexture.height);
				Rect recSmall = new Rect(0,0,adTextureSmall.width,adTextureSmall.height);
				adImage.sprite =	Sprite.Create(adTexture, rec, new Vector2(0,0), 0.01f);
				adImageSmall.sprite =	Sprite.Create(adTextureSmall, recSmall, new Vector2(0,0), 0.01f);			}
			PlayerPrefs.SetInt ("AtTheBegin", 0);
		}
		Debug.Log ("isReady: "+isReady);
		// The large ad needs a loaded image and a feed that does not exclude this game.
		if (isReady && wwwReklam.invisibleIn != thisgame && showOwnAd)
			adImage.gameObject.SetActive (true);
	}
	public void JsonAdSmallFrame(){
		// Always entry 0, the same entry the small frame shows.
		Application.OpenURL (wwwReklam.reklamlar [0].link);
		Analytics.gua.sendEventHit ("Json Clicks(Small Frame)", wwwReklam.reklamlar [0].link, null, -1);
	}
	public void AcceptJsonAd(){
		// In the first-seen branch randomAd is not set, so on a fresh Menu it stays 0, the entry
		// that was shown.
		Application.OpenURL (wwwReklam.reklamlar [randomAd].link);
		adImage.gameObject.SetActive (false);
		Analytics.gua.sendEventHit ("Json Clicks", wwwReklam.reklamlar [randomAd].link, null, -1);
	}
	public void RejectJsonAd(){
		adImage.gameObject.SetActive (false);
		Analytics.gua.sendEventHit ("Json Clicks", "Rejected", null, -1);
	}
	void OnApplicationPause(){
		// Sets the flag to 1 so the next JsonInit loads an ad again.
		PlayerPrefs.SetInt ("AtTheBegin", 1);
	}
	void OnApplicationQuit(){
		PlayerPrefs.SetInt ("AtTheBegin", 1);
	}
	void OnApplicationPause (bool pause){
		// On resume, reapplies the stored sound state to the listener and the icons.
		if (!pause) {
			if (PlayerPrefs.GetInt ("Sound Settings")==1) {
				AudioListener.pause = false;
				isSoundOn = true;
				soundOFF.gameObject.SetActive (false);
				soundON.gameObject.SetActive (true);
				
			} else if (PlayerPrefs.GetInt ("Sound Settings") == 0) {
				AudioListener.pause = true;
				isSoundOn = false;
				soundOFF.gameObject.SetActive (true);
				soundON.gameObject.SetActive (false);
				
			}
		}
	}
}
