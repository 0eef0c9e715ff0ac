/*
 * Handles level setup and player actions: Start initialises Unity Ads when supported, requests an
 * AdMob interstitial, and resets time scale and the static isFinished flag. The public methods
 * restart the level, go to the menu, slow or resume time, and store the Buttons and Tilt choices
 * before ControlsDisplay and MobileInputGet reapply them. A Finish trigger sets isFinished, which
 * Finish polls to swap canvases, and a Hold trigger reloads the level.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class Deneme : MonoBehaviour {
	
	
	public static bool isFinished = false;


	public static InterstitialAd interstitial;
	
	
	// Use this for initialization
	void Start () 
	{
		UnityAdsInit();
		AdMobInterstitial();
		Time.timeScale = 1;
		// Static fields survive scene reloads, so this reset keeps Finish from showing its canvas
		// immediately.
		isFinished = false;
	}

	private void AdMobInterstitial()
	{

		interstitial = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}

	private void UnityAdsInit()
	{
		if(Advertisement.isSupported) 
		{
			Advertisement.Initialize("UNITY_ADS_GAME_ID");
			
		}
	}

	public void Restart()
	{
		MadLevelManager.MadLevel.ReloadCurrent();
	}

	public void Home()
	{
		MadLevelManager.MadLevel.LoadLevelByName("Menu");
	}


	public void Pause()
	{
		
		// Slows the game almost to a standstill; Play sets it back to 1.
		Time.timeScale = 0.00001f;
		if (interstitial.IsLoaded()) 
		{
			interstitial.Show();
		}
	}

	public void Play()
	{
		
		Time.timeScale = 1f;
		
	}

	public void SetButtons(bool isChecked)
	{
		// The stored value follows the toggle: checked writes 1, unchecked writes 0.
		if (isChecked)
		{
			PlayerPrefs.SetInt("Buttons",1);
		}
		else
		{
			PlayerPrefs.SetInt("Buttons",0);
		}
		ControlsDisplay.instance.SelectControl();
		MobileInputGet.instance.SelectControl();
	}

	public void SetTilt(bool isChecked)
	{
		if (isChecked)
		{
			PlayerPrefs.SetInt("Tilt",1);
		}
		else
		{
			PlayerPrefs.SetInt("Tilt",0);
		}
		ControlsDisplay.instance.SelectControl();
		MobileInputGet.instance.SelectControl();
	}




	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Finish" && gameObject.tag == "Player")
		{
			isFinished = true;
			MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName,true);
			if (interstitial.IsLoaded())
			{
				interstitial.Show();
			}
		}

		else if (col.gameObject.tag == "Hold" && gameObject.tag == "Player")
		{
			
			MadLevelManager.MadLevel.ReloadCurrent();
			Advertisement.Show();
		}
	}
	
}
