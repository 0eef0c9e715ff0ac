/*
 * xUnit tests that run the game through Player.Run command lines and check the scene, PlayerPrefs,
 * GUI draws and printed output. Each test instance serves a fresh ad feed from its own temporary
 * folder, which WWW reads through WWW_ROOT, and boots the game from Splash. Play captures Console
 * output for the commands it runs, and the helpers look up objects by name in Player.scene.
 * Parallel runs are off because Player and the engine classes keep their state in static fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh (PlayerPrefs cleared, booted at "Splash") and drives it with the
// player's command lines, as a user does.
public class GameTests : IDisposable
{
	/// <summary>
	/// xUnit builds one instance per test, so each test has its own folder, which Dispose deletes.
	/// </summary>
	readonly string root = Directory.CreateTempSubdirectory().FullName;
	/// <summary>
	/// Kept because Play redirects Console.Out, and Dispose puts the original back.
	/// </summary>
	readonly TextWriter console = Console.Out;

	public GameTests()
	{
		Environment.SetEnvironmentVariable("WWW_ROOT", root);
		// invisibleIn names a game other than this one, so ads show unless a test rewrites the
		// feed.
		Feed("elsewhere");
		PlayerPrefs.DeleteAll();
		// Boot resets timeScale, the sound pause and the quit flag, which earlier tests may have
		// changed.
		Player.Boot();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(root, true);
	}

	// The ad feed under both hosts; entry i's image is a PNG header of 100+i by 50+i and its link ends in i.
	void Feed(string invisibleIn)
	{
		var entries = Enumerable.Range(0, 10).Select(i =>
		{
			Write("img.example/" + i + ".png", Encoding.Latin1.GetBytes("\x89PNG\r\n\x1a\n\0\0\0\rIHDR\0\0\0" + (char)(100 + i) + "\0\0\0" + (char)(50 + i)));
			return "{\"image\": \"http://img.example/" + i + ".png\", \"link\": \"http://link.example/" + i + "\"}";
		});
		// The field names are the ones the game reads. Rewriting the files in the middle of a test
		// changes what the next download sees.
		var feed = Encoding.UTF8.GetBytes("{\"invisibleIn\": \"" + invisibleIn + "\", \"playerprefs\": \"feedKey\", \"reklamlar\": [" + string.Join(", ", entries) + "]}");
		Write("www.adfeed.example/LandscapeAndroid.json", feed);
		Write("www.ads.example/LandscapeAndroid.json", feed);
	}

	void Write(string path, byte[] bytes)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, path)));
		File.WriteAllBytes(Path.Combine(root, path), bytes);
	}

	static string Play(params string[] lines)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		// Run's result is dropped. An exception inside a command is printed, so it lands in the
		// returned text.
		foreach (var line in lines) Player.Run(line);
		return output.ToString();
	}

	/// <summary>
	/// Throws when no object of that name is in the current scene.
	/// </summary>
	static GameObject Object(string name) { return Player.scene.First(g => g.name == name); }
	static T Get<T>(string name) { return Object(name).GetComponent<T>(); }
	/// <summary>
	/// Matches a substring of the last frame's draw list, for example "button 'cam'".
	/// </summary>
	static bool Drew(string what) { return GUI.drawn.Any(d => d.Contains(what)); }
	/// <summary>
	/// The sprite's width comes from the PNG header, so 100 means feed entry 0.
	/// </summary>
	static float Width(string image) { return Get<Image>(image).sprite.rect.width; }

	static string Level(int level)
	{
		// The 130 frames pass Splash into Menu. Loading a level goes through Loading, whose first
		// frame moves on to the level, and the second frame runs the level once.
		return Play("frames 130", "load " + level, "frames 2");
	}

	[Fact]
	public void Splash_DrawsItsBoxThenLoadsMenuAfterTwoSeconds()
	{
		// At 1/60 s a frame, 118 frames stay under two seconds, and three more pass them.
		Play("frames 118");
		Assert.Equal("Splash", Application.loadedLevelName);
		Assert.True(Drew("box"));
		Play("frames 3");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void Sound_ButtonTogglesAndASecondStartShowsTheStoredState()
	{
		Play("frames 130");
		Assert.Equal(1, PlayerPrefs.GetInt("Sound Settings"));
		Assert.True(Object("soundON").activeSelf);
		Play("ui Menu.SoundButton");
		Assert.True(AudioListener.pause);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound Settings"));
		Assert.True(Object("soundOFF").activeSelf);
		Assert.False(Object("soundON").activeSelf);
		// Booting again keeps PlayerPrefs, so the stored Sound Settings of 0 comes back.
		Player.Boot();
		Play("frames 130");
		Assert.True(AudioListener.pause);
		Assert.True(Object("soundOFF").activeSelf);
		Play("ui Menu.SoundButton");
		Assert.False(AudioListener.pause);
		Assert.True(Object("soundON").activeSelf);
	}

	[Fact]
	public void Resume_MenuAndFinishReapplyTheStoredSound()
	{
		Play("frames 130", "ui Menu.SoundButton");
		// Cleared by hand so that only the resume command can set it again. This is checked in
		// Menu, then in a level.
		AudioListener.pause = false;
		Play("resume");
		Assert.True(AudioListener.pause);
		Play("load 1", "frames 1");
		AudioListener.pause = false;
		Play("resume");
		Assert.True(AudioListener.pause);
	}

	[Fact]
	public void MenuButtons_ShowTheBannerAndPlayRateAndExit()
	{
		Assert.Contains("Banner shown", Play("frames 130"));
		Assert.Contains("OpenURL market://details?id=", Play("ui Menu.RateButton"));
		Play("ui Menu.PlayButton", "frames 1");
		Assert.Equal("Level Select", Application.loadedLevelName);
		Play("load Menu");
		// Run returns false once the game has quit.
		Assert.False(Player.Run("ui Menu.ExitButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("AtTheBegin"));
	}

	[Fact]
	public void Controls_ButtonsFirstThenTiltHandedOnInTheLevel()
	{
		Level(1);
		Assert.Equal(1, PlayerPrefs.GetInt("Buttons"));
		Assert.True(Get<Toggle>("btn").isOn);
		Assert.True(Object("Left").activeSelf && Object("Right").activeSelf);
		Assert.True(Drew("leftArrow") && Drew("rightArrow"));
		Assert.False(MobileInputGet.instance.isTilt);
		// Checking one toggle of the pair unchecks the other.
		Play("ui Deneme.SetButtons false", "ui Deneme.SetTilt true", "frames 1");
		Assert.False(Object("Left").activeSelf || Object("Right").activeSelf);
		Assert.True(MobileInputGet.instance.isTilt);
		Assert.False(Drew("leftArrow"));
		Play("ui Deneme.SetTilt false", "ui Deneme.SetButtons true");
		Assert.True(Object("Left").activeSelf);
		Assert.False(MobileInputGet.instance.isTilt);
		// The Menu toggles store the choice, and the next Menu visit shows it.
		Play("load Menu", "ui Menu.SetButtons false", "ui Menu.SetTilt true", "load Menu");
		Assert.Equal(1, PlayerPrefs.GetInt("Tilt"));
		Assert.Equal(0, PlayerPrefs.GetInt("Buttons"));
		Assert.True(Get<Toggle>("tilt").isOn);
	}

	[Fact]
	public void Controls_TiltWinsWhenBothAreStored()
	{
		Play("frames 130");
		// SelectControl checks Tilt before Buttons, so tilt is chosen.
		PlayerPrefs.SetInt("Tilt", 1);
		Play("load 1", "frames 1");
		Assert.True(Get<Toggle>("tilt").isOn);
		Assert.False(Get<Toggle>("btn").isOn);
		Assert.False(Object("Left").activeSelf);
		Assert.True(MobileInputGet.instance.isTilt);
	}

	[Fact]
	public void MenuAd_ShowsEntryZeroFirstAndAcceptOrSmallFrameOpensIt()
	{
		Play("frames 130");
		Assert.True(Object("adImage").activeSelf);
		// The first Menu visit shows entry 0 in both frames.
		Assert.Equal(100, Width("adImage"));
		Assert.Equal(100, Width("adImageSmall"));
		Assert.Equal(0, PlayerPrefs.GetInt("AtTheBegin"));
		var output = Play("ui Menu.AcceptJsonAd");
		Assert.Contains("OpenURL http://link.example/0", output);
		Assert.Contains("Analytics hit Json Clicks http://link.example/0", output);
		Assert.False(Object("adImage").activeSelf);
		output = Play("ui Menu.JsonAdSmallFrame");
		Assert.Contains("OpenURL http://link.example/0", output);
		Assert.Contains("Analytics hit Json Clicks(Small Frame)", output);
	}

	[Fact]
	public void MenuAd_ShowsARandomEntryAfterTheFirstAndRejectHidesIt()
	{
		Play("frames 130");
		// Each retry pauses, then reloads Menu, until the large frame shows an entry other than 0.
		// If every try draws 0, the assertion below fails.
		for (int i = 0; i < 10 && Width("adImage") == 100; i++)
			Play("pause", "load Menu", "frames 5");
		Assert.NotEqual(100, Width("adImage"));
		Assert.Equal(100, Width("adImageSmall"));
		Assert.True(Object("adImage").activeSelf);
		Assert.Contains("Analytics hit Json Clicks Rejected", Play("ui Menu.RejectJsonAd"));
		Assert.False(Object("adImage").activeSelf);
	}

	[Fact]
	public void MenuAd_HiddenWhereInvisibleInNamesThisGameOrAtTheBeginIs0()
	{
		// invisibleIn now names this game, "bus", so the large frame stays hidden while the small
		// one still shows entry 0.
		Feed("bus");
		Play("frames 130");
		Assert.Equal(100, Width("adImageSmall"));
		Assert.False(Object("adImage").activeSelf);
		Feed("elsewhere");
		// When Menu reloads with no pause in between, the large frame stays hidden and the small
		// one gets no sprite.
		Play("load Menu", "frames 5");
		Assert.False(Object("adImage").activeSelf);
		Assert.Null(Get<Image>("adImageSmall").sprite);
	}

	[Fact]
	public void LevelSelectAd_AcceptRejectAndTheImageEachCloseItAndSendAHit()
	{
		Play("frames 130", "pause");
		var output = Play("ui Menu.PlayButton", "frames 3");
		Assert.True(Drew("jsonBG") && Drew("accept") && Drew("reject"));
		Assert.Contains("Banner hidden", output);
		// On the 1280 by 720 screen, going by each click's output, 1200 650 lands on accept, 50
		// 650 on reject, and 640 360 on the ad image itself.
		output = Play("click 1200 650");
		Assert.Contains("OpenURL http://link.example/", output);
		Assert.Contains("Analytics hit Json Clicks http://link.example/", output);
		Assert.Contains("Banner shown", output);
		Play("frames 1");
		Assert.False(Drew("jsonBG"));
		output = Play("pause", "load Level Select", "frames 3", "click 50 650");
		Assert.Contains("Analytics hit Json Clicks Rejected", output);
		Assert.DoesNotContain("OpenURL", output);
		output = Play("pause", "load Level Select", "frames 3", "click 640 360", "frames 1");
		Assert.Contains("OpenURL http://link.example/", output);
		Assert.False(Drew("jsonBG"));
	}

	[Fact]
	public void Hud_DrawsPedalsAndPausesWithTheInterstitialUntilPlay()
	{
		Level(1);
		Assert.True(Drew("gaspedal") && Drew("breakpedal") && Drew("button 'playpause'"));
		// 1190 70 hits the play/pause button at the top right, and 370 300 hits the overlay's play
		// button.
		var output = Play("click 1190 70", "frames 1");
		Assert.Contains("PlayOneShot buttonSound", output);
		Assert.Contains("Interstitial shown", output);
		Assert.True(Time.timeScale < 0.001f);
		Assert.True(Drew("pauseBG") && Drew("button 'restart'") && Drew("button 'home'"));
		Assert.Contains("PlayOneShot buttonSound", Play("click 370 300", "frames 1"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(Drew("pauseBG"));
		// Ads removed (the test's own call), at a fresh start: no interstitial, and pausing still works.
		PlayerPrefs.SetInt("RemoveAds_cbs", 1);
		// The interstitial is a static field, so the test clears it by hand to act as a fresh
		// start.
		GUIElements.interstitial = null;
		output = Play("load 1", "frames 1", "click 1190 70", "frames 1");
		Assert.True(Drew("pauseBG"));
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void PauseOverlay_RestartReloadsAndHomeGoesToMenuWhereLSFixerRestoresTime()
	{
		Level(2);
		// On the pause overlay, 620 300 is restart and 870 300 is home. The restart click's own
		// frame rebuilds scene 2.
		Assert.Contains("scene 2", Play("click 1190 70", "click 620 300"));
		Assert.Equal(1, Time.timeScale);
		Play("click 1190 70", "click 870 300");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Finish_UnlocksTheNextLevelShowsTheFinishCanvasAndNextLevelLoadsIt()
	{
		Level(1);
		var output = Play("trigger Finish");
		// Finishing level 1 with one level unlocked raises Unlocked Levels to 2 and reports 2 as
		// the score.
		Assert.Equal(2, PlayerPrefs.GetInt("Unlocked Levels"));
		Assert.Equal(1, PlayerPrefs.GetInt("1 completed"));
		Assert.Contains("ReportScore 2", output);
		Assert.Contains("Interstitial shown", output);
		Play("frames 1");
		Assert.True(Time.timeScale < 0.001f);
		Assert.Equal(0, Get<CanvasGroup>("Playing Canvas").alpha);
		Assert.Equal(1, Get<CanvasGroup>("Finish Canvas").alpha);
		Play("ui Finish.NextLevel", "frames 2");
		Assert.Equal("2", Application.loadedLevelName);
		PlayerPrefs.SetInt("RemoveAds_cbs", 1);
		GUIElements.interstitial = null;
		Assert.DoesNotContain("Exception", Play("load 2", "frames 1", "trigger Finish"));
		Assert.Equal(3, PlayerPrefs.GetInt("Unlocked Levels"));
	}

	[Fact]
	public void Unlock_OnlyFromTheHighestUnlockedLevelAndNeverPastNineAfterWhichNextIsMenu()
	{
		Play("frames 130");
		PlayerPrefs.SetInt("Unlocked Levels", 3);
		// Level 1 is below the highest unlocked level, 3, so nothing is unlocked or reported.
		Assert.DoesNotContain("ReportScore", Play("load 1", "frames 1", "trigger Finish"));
		Assert.Equal(3, PlayerPrefs.GetInt("Unlocked Levels"));
		PlayerPrefs.SetInt("Unlocked Levels", 9);
		Assert.DoesNotContain("ReportScore", Play("load 9", "frames 1", "trigger Finish"));
		Assert.Equal(9, PlayerPrefs.GetInt("Unlocked Levels"));
		// 9 is the last Level entry in Boot's configuration, so there is no next level and Menu
		// loads.
		Play("ui Finish.NextLevel", "frames 1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void Hold_ReloadsTheLevelAndShowsAUnityAd()
	{
		Assert.Contains("Unity Ads initialized", Level(4));
		// The Hold trigger shows the Unity ad and rebuilds scene 4.
		var output = Play("trigger Hold", "frames 1");
		Assert.Contains("Unity ad shown", output);
		Assert.Contains("scene 4", output);
	}

	[Fact]
	public void InLevelButtons_PausePlayRestartAndHome()
	{
		Level(1);
		Assert.Contains("Interstitial shown", Play("ui Deneme.Pause"));
		Assert.True(Time.timeScale < 0.001f);
		Play("ui Deneme.Play");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("scene 1", Play("ui Deneme.Restart", "frames 1"));
		Play("ui Deneme.Home", "frames 1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void Loading_ContinuesTheExtensionOrWithoutOneLoadsTheNextLevel()
	{
		Play("frames 130", "load 3");
		Assert.Equal("Loading", Application.loadedLevelName);
		Play("frames 1");
		Assert.Equal("3", Application.loadedLevelName);
		// Menu is in the configuration, so loading it makes Menu the current level. Loading opened
		// directly has nothing to continue, and the next Level entry after Menu is 1.
		Play("load Menu", "load Loading", "frames 2");
		Assert.Equal("1", Application.loadedLevelName);
	}

	[Fact]
	public void CameraButton_SwapsTheCamerasOnlyWhileDriving()
	{
		Level(1);
		// 1070 70 is the camera button. While paused the button is not drawn, so the second click
		// leaves the cameras as they are.
		Play("click 1070 70");
		Assert.False(Get<Camera>("Main Camera").enabled);
		Assert.True(Get<Camera>("Interior Camera").enabled);
		Play("click 1190 70", "click 1070 70");
		Assert.False(Drew("button 'cam'"));
		Assert.True(Get<Camera>("Interior Camera").enabled);
	}

	[Fact]
	public void ChaseCamera_EasesBehindAndAboveTheBusLookingAtIt()
	{
		Level(1);
		// Turned 90 degrees, the bus faces +x, so behind it is -x.
		Object("Bus").transform.eulerAngles = new Vector3(0, 90, 0);
		var camera = Object("Main Camera").transform;
		Play("frames 1");
		Assert.InRange(camera.position.y, 2.01f, 2.5f);
		Play("frames 600");
		// After 600 frames the camera sits 10 behind and 5 above the bus, so its pitch is
		// atan(5/10), about 26.57 degrees.
		Assert.InRange(camera.position.x, -10.01f, -9.99f);
		Assert.InRange(camera.position.y, 4.99f, 5.01f);
		Assert.InRange(camera.position.z, -0.01f, 0.01f);
		Assert.InRange(camera.eulerAngles.y, 89.9f, 90.1f);
		Assert.InRange(camera.eulerAngles.x, 26.5f, 26.6f);
	}

	[Fact]
	public void MenuCamera_SwaysItsYaw()
	{
		Play("frames 1930");
		Assert.InRange(Object("Main Camera").transform.eulerAngles.y, 1f, 90f);
	}

	[Fact]
	public void Prop_TurnsAboutItsAxisEachFrame()
	{
		Level(1);
		Play("frames 10");
		// The asserted 11 degrees are the level frame run by Level plus these 10 frames.
		Assert.InRange(Object("Prop").transform.eulerAngles.y, 10.9f, 11.1f);
		// About x it spins on past 90 degrees of pitch: half a turn in 180 frames faces it backwards.
		Get<sPassiveRotation>("Prop").axis = sPassiveRotation.RotationAxis.xAxis;
		Object("Prop").transform.rotation = Quaternion.identity;
		Play("frames 180");
		// Half a turn about x sends the forward axis to z = -1.
		Assert.InRange((Object("Prop").transform.rotation * Vector3.forward).z, -1.01f, -0.99f);
	}

	[Fact]
	public void BrakeHiss_PlaysOnlyForATouchOnTheBrakePedal()
	{
		Level(1);
		// A finger held on the pedal for three frames plays it once.
		var output = Play("touch 1000 100", "touch 1000 100", "touch 1000 100");
		Assert.Single(output.Split('\n'), l => l.StartsWith("PlayClipAtPoint tissSound"));
		// Touches elsewhere, and frames with no finger down, play nothing.
		Assert.DoesNotContain("PlayClipAtPoint", Play("frames 1", "touch 1000 300", "frames 1", "touch 100 100"));
	}

	[Fact]
	public void Background_PauseAndQuitSetAtTheBeginAndResumeClearsIt()
	{
		Level(1);
		Play("pause");
		Assert.Equal(1, PlayerPrefs.GetInt("AtTheBegin"));
		Play("resume");
		Assert.Equal(0, PlayerPrefs.GetInt("AtTheBegin"));
		// The quit command ends the game and leaves AtTheBegin at 1.
		Assert.False(Player.Run("quit"));
		Assert.Equal(1, PlayerPrefs.GetInt("AtTheBegin"));
	}
}
