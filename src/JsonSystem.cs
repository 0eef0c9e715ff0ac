/*
 * Downloads a JSON list of self-promotion ads and, at the start of a session, shows one
 * full-screen with accept and reject buttons. Start waits for the download, deserializes it into
 * Reklam, and picks the first entry the first time the feed's key is seen or a random one later.
 * It then downloads that ad's image and sets isReady and showOwnAd. OnGUI draws the ad and hides
 * the menu banner, unless the feed names this game in invisibleIn; any button press clears
 * showOwnAd, sends an event and shows the banner again. The AtTheBegin value in PlayerPrefs gates
 * the choice of ad.
 */
using System.Collections.Generic;
using UnityEngine;
using EasyJSON;


public class JsonSystem : MonoBehaviour
{
    public GUISkin mySkin;
    public Texture jsonBG;
    public Texture accept;
    public Texture reject;
    public string thisgame;
 
    /// <summary>
    /// Shape of the downloaded JSON: the ad entries, the game name in which the ad stays hidden,
    /// and the PlayerPrefs key that records that the first ad has been shown.
    /// </summary>
    public class Reklam
    {
        public List<Content> reklamlar = new List<Content>();
        public string invisibleIn;
        public string playerprefs;
        /// <summary>
        /// Used as the exclusive upper bound when an ad is picked at random.
        /// </summary>
        public int quantity
        {
            get { return reklamlar.Count; }
        }
    }

    public class Content
    {
        public string image;
        public string link;
    }

    Reklam wwwReklam;
    bool isReady = false;
    /// <summary>
    /// Cleared by any button press, so the ad is shown at most once per Start.
    /// </summary>
    bool showOwnAd = false;
    /// <summary>
    /// Stays 0 in the first-ad branch, so clicks then open the link of reklamlar[0].
    /// </summary>
    private int randomAd;

    Texture adImage;



    /// <summary>
    /// Runs as a coroutine, resuming on a later frame after each download completes.
    /// </summary>
    System.Collections.IEnumerator Start()
    {
        
        WWW www = new WWW("https://www.ads.example/LandscapeAndroid.json");
        yield return www;

        wwwReklam = Serializer.Deserialize<Reklam>(www);

        // A missing key means first launch and is handled like a stored 1; a stored 0 skips the ad
        // entirely.
        if (!PlayerPrefs.HasKey("AtTheBegin"))
        {
            PlayerPrefs.SetInt("AtTheBegin", 1);

            // The key comes from the feed, so a feed with a new key shows its first ad once before
            // random picks begin.
            if (!PlayerPrefs.HasKey(wwwReklam.playerprefs))
            {
                PlayerPrefs.SetInt(wwwReklam.playerprefs, 1);
                WWW adimg = new WWW(wwwReklam.reklamlar[0].image);
                yield return adimg;
                isReady = true;
                showOwnAd = true;
                adImage = adimg.texture;
            }

            else
            {

                // Integer Random.Range excludes the maximum, so with 3 ads the index is 0, 1 or 2.
                randomAd = Random.Range(0, wwwReklam.quantity);
                WWW adimg = new WWW(wwwReklam.reklamlar[randomAd].image);
                yield return adimg;
                isReady = true;
                showOwnAd = true;
                adImage = adimg.texture;
            }
            // Cleared so later scene loads in this session skip the ad until pause or quit sets it
            // to 1 again.
            PlayerPrefs.SetInt("AtTheBegin", 0);
        }

        else if (PlayerPrefs.GetInt("AtTheBegin") == 1)
        {


            if (!PlayerPrefs.HasKey(wwwReklam.playerprefs))
            {
                PlayerPrefs.SetInt(wwwReklam.playerprefs, 1);
                WWW adimg = new WWW(wwwReklam.reklamlar[0].image);
                yield return adimg;
                isReady = true;
                showOwnAd = true;
                adImage = adimg.texture;
            }

            else
            {

                randomAd = Random.Range(0, wwwReklam.quantity);
                WWW adimg = new WWW(wwwReklam.reklamlar[randomAd].image);
                yield return adimg;
                isReady = true;
                showOwnAd = true;
                adImage = adimg.texture;
            }
            PlayerPrefs.SetInt("AtTheBegin", 0);


        }
    }

    void OnGUI()
    {
        // isReady stays false until an image has downloaded, so nothing is drawn before then.
        if (isReady && wwwReklam.invisibleIn != thisgame && showOwnAd)
        {
			Menu.bannerView.Hide();
            // Lower depth draws on top, so the ad covers other OnGUI drawing.
            GUI.depth = -1;
            GUI.skin = mySkin;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), jsonBG);
            // The image has a 1/50 side margin and a 2/50 top and bottom margin; on 1920x1080 it
            // is at x 38, y 43, 1843 wide and 993 tall.
            GUI.DrawTexture(new Rect(Screen.width * 1 / 50,
                Screen.height * 2 / 50,
                Screen.width * 48 / 50,
                Screen.height * 46 / 50), adImage);

            // Accept is a height/9 square in the bottom-right corner inside the margins: 120
            // square at x 1762, y 917 on 1920x1080.
            GUI.DrawTexture(new Rect(Screen.width - Screen.width * 1 / 50 - Screen.height / 9,
                Screen.height - Screen.height * 2 / 50 - Screen.height / 9,
                Screen.height / 9, Screen.height / 9), accept);

            GUI.DrawTexture(new Rect(Screen.width / 50,

                Screen.height - Screen.height * 2 / 50 - Screen.height / 9,
                Screen.height / 9, Screen.height / 9), reject);

            // The buttons have empty labels and sit over the drawn icons, so each button rect must
            // match its texture rect for taps to line up.
            if (GUI.Button(new Rect(Screen.width - Screen.width * 1 / 50 - Screen.height / 9,
                Screen.height - Screen.height * 2 / 50 - Screen.height / 9,
                Screen.height / 9, Screen.height / 9), ""))
            {
                Application.OpenURL(wwwReklam.reklamlar[randomAd].link);
                showOwnAd = false;
                Analytics.gua.sendEventHit("Json Clicks", wwwReklam.reklamlar[randomAd].link, null, -1);
                Menu.bannerView.Show();
            }

            if (GUI.Button(new Rect(Screen.width / 50, Screen.height - Screen.height * 2 / 50 - Screen.height / 9,
                Screen.height / 9, Screen.height / 9), ""))
            {
                showOwnAd = false;
                Analytics.gua.sendEventHit("Json Clicks", "Rejected", null, -1);
                Menu.bannerView.Show();
            }

            // Tapping the picture itself acts like accept.
            if (GUI.Button(new Rect(Screen.width * 1 / 50,
                Screen.height * 2 / 50,
                Screen.width * 48 / 50,
                Screen.height * 46 / 50), ""))
            {
                Application.OpenURL(wwwReklam.reklamlar[randomAd].link);
                showOwnAd = false;
				Menu.bannerView.Show();
                Analytics.gua.sendEventHit("Json Clicks", wwwReklam.reklamlar[randomAd].link, null, -1);
            }
        }
    }
	
	
	
	/// <summary>
	/// Marks that the next Start should show an ad.
	/// </summary>
	void OnApplicationPause()
	{
		PlayerPrefs.SetInt("AtTheBegin",1);
	}
	
	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("AtTheBegin",1);
	}
	
	/// <summary>
	/// Resuming from pause clears the mark, so the ad is not shown on the next scene load.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(!pause)
		{
			PlayerPrefs.SetInt("AtTheBegin",0);
		}
		
	}
}
