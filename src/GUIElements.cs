/*
 * Draws the in-game driving HUD and pause menu with immediate-mode GUI and handles reaching the
 * finish. Start resets time scale and the static pause and finish flags, seeds the unlock counter
 * and, unless ads are removed, shows the menu banner and loads an interstitial. OnGUI draws pedal
 * textures, arrow textures when button controls are chosen, and either a pause button or a
 * full-screen overlay with resume, restart and home buttons. The finish trigger marks the level
 * completed, may raise the unlock counter and report it as a score, and shows the interstitial.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GoogleMobileAds.Api;


public class GUIElements : MonoBehaviour
{
    public Texture gaspedal;
    public Texture breakpedal;
    public Texture home;
    public Texture restart;
    public Texture playpause;
    public Texture pauseBG;
    public Texture leftArrow;
    public Texture rightArrow;
    public GUISkin gameplaySkin;
    public AudioClip buttonSound;
    public static bool isFinished = false;
    public static InterstitialAd interstitial;

    /// <summary>
    /// CameraHandler reads this static flag and hides its camera button while it is true.
    /// </summary>
    public static bool isPaused;

    // Use this for initialization
    private void Start()
    {
        Time.timeScale = 1f;
        isPaused = false;
        // Seeds the counter only when the key is missing, so later progress is kept.
        if (!PlayerPrefs.HasKey("Unlocked Levels"))
        {
            PlayerPrefs.SetInt("Unlocked Levels", 1);
        }
        isFinished = false;
        AdMobInterstitial();
    }

    private void AdMobInterstitial()
    {
        // The banner and interstitial are used only while RemoveAds_cbs is 0; if it is nonzero,
        // interstitial stays null and is never shown.
        if (PlayerPrefs.GetInt("RemoveAds_cbs") == 0)
        {
            Menu.bannerView.Show();
            interstitial = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
        }
    }


    void OnGUI()
    {

        GUI.skin = gameplaySkin;
		
        // Rects use integer fractions of the screen; on 1920x1080 the gas pedal is at x 1714, y
        // 540, 120 wide and 450 tall.
        GUI.DrawTexture(new Rect(Screen.width * 25 / 28, Screen.height * 8 / 16, Screen.width * 1 / 16,
            Screen.height * 5 / 12), gaspedal);
        GUI.DrawTexture(new Rect(Screen.width * 21 / 28, Screen.height * 23 / 32, Screen.width / 9,
            Screen.height / 5), breakpedal);
        // Only textures are drawn for the arrows; this method reads no input from them.
        if (PlayerPrefs.GetInt("Buttons") == 1)
        {


            GUI.DrawTexture(new Rect(Screen.width / 32, Screen.height * 23 / 32, Screen.width / 9,
                Screen.height / 5), leftArrow);
			
            // The right arrow starts where the left one ends, at width/32 + width/9.
            GUI.DrawTexture(new Rect(Screen.width / 32 + Screen.width / 9, Screen.height * 23 / 32, Screen.width / 9,
                Screen.height / 5), rightArrow);
        }

        // Each call draws either the full-screen overlay or the top-right pause button, never
        // both.
        if (isPaused)
        {
            GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), pauseBG);
            // The three buttons share one row at 3/10 of the height, each height/4 square; on
            // 1920x1080 they start at x 420, 798 and 1176, each 270 wide.
            if (
                GUI.Button(
                    new Rect(Screen.width / 2 - Screen.height * 10 / 20, Screen.height * 3 / 10, Screen.height / 4,
                        Screen.height / 4), playpause))
            {
                GetComponent<AudioSource>().PlayOneShot(buttonSound, 1);
                isPaused = !isPaused;
                Time.timeScale = 1f;
            }
            if (
                GUI.Button(
                    new Rect(Screen.width / 2 - Screen.height * 3 / 20, Screen.height * 3 / 10, Screen.height / 4,
                        Screen.height / 4), restart))
            {
                GetComponent<AudioSource>().PlayOneShot(buttonSound, 1);
                isPaused = !isPaused;
                // Time scale is not reset here; Start sets it back to 1 when this component starts
                // again.
                MadLevelManager.MadLevel.ReloadCurrent();
            }
			
            if (
                GUI.Button(
                    new Rect(Screen.width / 2 + Screen.height * 4 / 20, Screen.height * 3 / 10, Screen.height / 4,
                        Screen.height / 4), home))
            {
                GetComponent<AudioSource>().PlayOneShot(buttonSound, 1);
                isPaused = !isPaused;
                MadLevelManager.MadLevel.LoadLevelByName("Menu");
				
            }

            // Checked on every GUI call while paused, so an interstitial that finishes loading
            // during the pause is shown at once.
            if (interstitial != null && interstitial.IsLoaded())
            {
                interstitial.Show();
            }
        }
        else if ((!isPaused || !isFinished) && GUI.Button(
            new Rect(Screen.width - Screen.height / 5, Screen.height / 50, Screen.height / 6, Screen.height / 6),
            playpause))
        {
            // The top-right pause button is at x = width - height/5, y = height/50 with side
            // height/6, which is 1704, 21 and 180 on 1920x1080. Pressing it nearly stops time.
            GetComponent<AudioSource>().PlayOneShot(buttonSound, 1);
            isPaused = !isPaused;
            Time.timeScale = 0.00001f;

        }
    }

    private void OnDestroy()
    {



    }


    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Finish" && gameObject.tag == "Player")
        {

            isFinished = true;

            MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
            // The scene name must parse as an integer. The counter only advances when the finished
            // scene is the highest unlocked one and not 9: finishing scene "3" with Unlocked
            // Levels 3 stores 4 and reports 4.
            if (PlayerPrefs.GetInt("Unlocked Levels") == int.Parse(Application.loadedLevelName) &&
                int.Parse(Application.loadedLevelName) != 9)
            {

                PlayerPrefs.SetInt("Unlocked Levels", int.Parse(Application.loadedLevelName) + 1);
                // The reported score is the new unlock count, and the callback ignores the result.
                Social.ReportScore(PlayerPrefs.GetInt("Unlocked Levels"),
                    "LEADERBOARD_ID", success => { });
            }
            if (interstitial != null && interstitial.IsLoaded())
            {
                interstitial.Show();
            }
        }
			

    }

    /// <summary>
    /// AtTheBegin becomes 1 on pause or quit and 0 when resuming from pause; JsonSystem reads it to
    /// decide whether to show its ad.
    /// </summary>
    void OnApplicationPause()
    {
        PlayerPrefs.SetInt("AtTheBegin", 1);
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("AtTheBegin", 1);
    }


    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            PlayerPrefs.SetInt("AtTheBegin", 0);
        }

    }
}
