// The host's part, in place of Unity's player: builds each scene in code with the game's classes, runs
// frames and takes the typed commands of ../shared/JOBS.md. Art and sound are blank named placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	/// <summary>
	/// The live scene's objects in build order. Build replaces the list on each load, and State and
	/// the tests read it.
	/// </summary>
	public static List<GameObject> scene = new List<GameObject>();
	/// <summary>
	/// These are the scene names LoadPending accepts. Boot makes the first three Other entries,
	/// leaves Loading out of the configuration, and makes 1 to 9 levels.
	/// </summary>
	static readonly string[] scenes = { "Splash", "Menu", "Level Select", "Loading", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

	static void Main()
	{
		Boot();
		// At the end of input, ReadLine gives null, which runs as quit. The loop then ends because
		// Run returns false.
		while (Run(Console.ReadLine() ?? "quit")) { }
	}

	public static void Boot()
	{
		Time.timeScale = 1;
		AudioListener.pause = Application.isQuitting = false;
		// Loading is each level's extension, so MadLevel.LoadLevelByName("3") loads the Loading
		// scene first and keeps 3 as the level to continue to. The order also decides what
		// LoadNext reaches: after 9 there is no further Level entry.
		MadLevel.configuration = scenes.Take(3).Select(n => new MadLevel.Level { name = n, type = MadLevel.Type.Other })
			.Concat(scenes.Skip(4).Select(n => new MadLevel.Level { name = n, type = MadLevel.Type.Level, extension = "Loading" })).ToList();
		// Splash has no extension, so this call only sets the pending name. LoadPending then
		// builds the scene at once, before any frame runs.
		MadLevel.LoadLevelByName("Splash");
		LoadPending();
	}

	// Runs one command line; false once the game has quit.
	public static bool Run(string line)
	{
		var words = line.Split(' ');
		// Touches last for one command. held keeps the previous line's touch so that a touch
		// command can set its phase, and every other command runs with no finger down.
		var held = Input.touches;
		Input.touches = new Touch[0];
		try
		{
			switch (words[0])
			{
				// A count of zero or less runs no frame. A missing or bad number throws, and the
				// catch below prints it.
				case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Frame(); break;
				case "click": Frame(new Vector2(float.Parse(words[1]), float.Parse(words[2]))); break;
				case "touch":
					// A finger touching on the line before is still down: it began there.
					var position = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
					Input.touches = new[] { new Touch { position = position, phase = held.Length == 0 ? TouchPhase.Began
						: held[0].position.Equals(position) ? TouchPhase.Stationary : TouchPhase.Moved } };
					Frame();
					break;
				case "ui":
					var name = words[1].Split('.');
					// The message goes to the first object with a component of that type name, so
					// "ui Deneme.SetTilt true" sends SetTilt(true). Without a third word the value
					// is null, which only parameterless methods accept. No frame runs.
					scene.First(g => g.components.Any(c => c.GetType().Name == name[0])).SendMessage(name[1], words.Length > 2 ? bool.Parse(words[2]) : null);
					break;
				// Substring keeps the spaces, as in "load Level Select". The frame still updates
				// the old scene, and its LoadPending then builds the new one.
				case "load": MadLevel.LoadLevelByName(line.Substring(5)); Frame(); break;
				case "trigger":
					// Each side gets OnTriggerEnter with the other's Collider. A tag with no
					// object throws, and the catch prints it.
					GameObject player = scene.First(g => g.tag == "Player"), other = scene.First(g => g.tag == words[1]);
					player.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
					other.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
					break;
				case "pause": case "resume": Send("OnApplicationPause", words[0] == "pause"); break;
				case "quit": Application.Quit(); break;
				case "state": State(); break;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		}
		catch (Exception e) { Console.WriteLine(e.Message); }
		// Quitting is noticed only after the command, so OnApplicationQuit reaches the scene that
		// is still loaded then.
		if (!Application.isQuitting) return true;
		Send("OnApplicationQuit");
		return false;
	}

	static void Frame(Vector2? click = null)
	{
		// Time advances a fixed 60 steps a second, scaled by timeScale. At timeScale 1 each frame
		// adds 1/60, so 120 frames add two seconds; at timeScale 0 time stands still.
		Time.deltaTime = Time.timeScale / 60;
		Time.time += Time.deltaTime;
		Send("Update");
		MonoBehaviour.StepCoroutines();
		Send("LateUpdate");
		// The list is cleared before OnGUI, so State and the tests see only this frame's drawing.
		// The click is offered to this frame's OnGUI only, and the first Button that contains it
		// uses it up.
		GUI.drawn.Clear();
		GUI.click = click;
		Send("OnGUI");
		// A load asked for during the frame takes effect at the frame's end.
		LoadPending();
	}

	static void Send(string message, object value = null)
	{
		// Works on a snapshot of the list and skips inactive objects.
		foreach (var go in scene.ToArray())
			if (go.activeSelf) go.SendMessage(message, value);
	}

	static void LoadPending()
	{
		// The name is read and cleared first, so each request is handled once. An unknown name is
		// printed and the current scene stays.
		var name = Application.pendingLevelName;
		Application.pendingLevelName = null;
		if (name == null) return;
		if (!scenes.Contains(name))
		{
			Console.WriteLine("no scene " + name);
			return;
		}
		Application.loadedLevelName = name;
		// The coroutines belong to the scene being left and must not step in the new one.
		MonoBehaviour.coroutines.Clear();
		Build(name);
		Console.WriteLine("scene " + name);
		// Start reaches only the objects Build made, and only after the scene line is printed.
		Send("Start");
	}

	/// <summary>
	/// Each call makes its own GameObject with the given name and appends it to the current scene.
	/// </summary>
	static T Add<T>(string name) where T : Component, new()
	{
		var go = new GameObject(name);
		scene.Add(go);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// A blank asset whose name is all that shows, in drawn entries and in printed sound lines.
	/// </summary>
	static T Asset<T>(string name) where T : UnityEngine.Object, new() { return new T { name = name }; }

	static void Build(string name)
	{
		scene = new List<GameObject>();
		switch (name)
		{
			case "Splash":
				Add<SplashScreen>("Splash").splashSkin = Asset<GUISkin>("splashSkin");
				break;
			case "Menu":
				Add<Camera>("Main Camera").gameObject.AddComponent<CamRotator>();
				var menu = Add<Menu>("Menu");
				menu.soundON = Add<Image>("soundON");
				menu.soundOFF = Add<Image>("soundOFF");
				menu.btn = Add<Toggle>("btn");
				menu.tilt = Add<Toggle>("tilt");
				menu.adImage = Add<Image>("adImage");
				menu.adImage.gameObject.SetActive(false);
				menu.adImageSmall = Add<Image>("adImageSmall");
				menu.thisgame = "bus";
				Add<LSFixer>("LSFixer");
				break;
			case "Level Select":
				Add<LSFixer>("LSFixer");
				var json = Add<JsonSystem>("JsonSystem");
				json.mySkin = Asset<GUISkin>("mySkin");
				json.jsonBG = Asset<Texture>("jsonBG");
				json.accept = Asset<Texture>("accept");
				json.reject = Asset<Texture>("reject");
				json.thisgame = "bus";
				break;
			case "Loading":
				Add<Loading>("Loading");
				break;
			// Every numbered level builds this same scene.
			default:
				var bus = Add<Collider>("Bus").gameObject;
				// The trigger command finds the bus by this tag.
				bus.tag = "Player";
				bus.AddComponent<AudioSource>();
				var gui = bus.AddComponent<GUIElements>();
				gui.gaspedal = Asset<Texture>("gaspedal");
				gui.breakpedal = Asset<Texture>("breakpedal");
				gui.home = Asset<Texture>("home");
				gui.restart = Asset<Texture>("restart");
				gui.playpause = Asset<Texture>("playpause");
				gui.pauseBG = Asset<Texture>("pauseBG");
				gui.leftArrow = Asset<Texture>("leftArrow");
				gui.rightArrow = Asset<Texture>("rightArrow");
				gui.gameplaySkin = Asset<GUISkin>("gameplaySkin");
				gui.buttonSound = Asset<AudioClip>("buttonSound");
				bus.AddComponent<Deneme>();
				bus.AddComponent<Tisss>().tissSound = Asset<AudioClip>("tissSound");
				bus.AddComponent<MobileInputGet>();
				var mainCam = Add<Camera>("Main Camera");
				mainCam.transform.position = new Vector3(0, 2, -4);
				mainCam.gameObject.AddComponent<SmoothFollow>().target = bus.transform;
				var interiorCam = Add<Camera>("Interior Camera");
				interiorCam.enabled = false;
				var cameras = Add<CameraHandler>("CameraHandler");
				cameras.mainCam = mainCam;
				cameras.interiorCam = interiorCam;
				cameras.cam = Asset<Texture>("cam");
				cameras.gameplaySkin = gui.gameplaySkin;
				var controls = Add<ControlsDisplay>("ControlsDisplay");
				controls.left = Add<Button>("Left");
				controls.right = Add<Button>("Right");
				controls.btn = Add<Toggle>("btn");
				controls.tilt = Add<Toggle>("tilt");
				var finish = Add<Finish>("Finish UI");
				finish.playingCanvas = Add<CanvasGroup>("Playing Canvas");
				finish.finishCanvas = Add<CanvasGroup>("Finish Canvas");
				// The finish canvas starts hidden and does not block raycasts.
				finish.finishCanvas.alpha = 0;
				finish.finishCanvas.blocksRaycasts = false;
				var prop = Add<sPassiveRotation>("Prop");
				prop.axis = sPassiveRotation.RotationAxis.yAxis;
				prop.rotationSpeed = 1;
				// These are the tags the trigger command takes, as in "trigger Finish".
				Add<Collider>("Finish").gameObject.tag = "Finish";
				Add<Collider>("Hold").gameObject.tag = "Hold";
				break;
		}
	}

	static void State()
	{
		Console.WriteLine("scene " + Application.loadedLevelName + ", level " + MadLevel.currentLevelName + ", timeScale " + Time.timeScale + ", AudioListener.pause " + AudioListener.pause);
		// Prefs print in the dictionary's order.
		foreach (var pref in PlayerPrefs.all) Console.WriteLine("pref " + pref.Key + " = " + pref.Value);
		foreach (var go in scene)
		{
			Console.WriteLine((go.activeSelf ? "active " : "inactive ") + go.name + " at " + go.transform.position + " angles " + go.transform.eulerAngles);
			foreach (var c in go.components)
			{
				if (c is Camera cam) Console.WriteLine("  camera " + (cam.enabled ? "enabled" : "disabled"));
				if (c is CanvasGroup canvas) Console.WriteLine("  canvas alpha " + canvas.alpha);
				if (c is Image image && image.sprite) Console.WriteLine("  sprite " + image.sprite.name + " " + image.sprite.rect.width + "x" + image.sprite.rect.height);
			}
		}
		foreach (var draw in GUI.drawn) Console.WriteLine("drew " + draw);
	}
}
