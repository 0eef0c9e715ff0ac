// Replacement for MadLevelManager, which no registry serves: a small working level manager over
// Application.LoadLevel. The host sets its configuration: the levels in order, each with its type and
// the extension scene that plays before the level's own scene. Completion is kept in PlayerPrefs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MadLevelManager
{
	public static class MadLevel
	{
		public enum Type { Other, Level }

		public class Level
		{
			public string name, extension;
			public Type type;
		}

		public static List<Level> configuration = new List<Level>();
		static string current;
		static bool continuing;

		// The loaded scene where it is a level; in an extension or another scene, the level last asked for.
		public static string currentLevelName
		{
			get { return Find(Application.loadedLevelName) != null ? Application.loadedLevelName : current; }
		}

		public static bool hasExtension { get { return Find(currentLevelName)?.extension != null; } }

		public static bool CanContinue() { return continuing; }

		public static void Continue()
		{
			continuing = false;
			Application.LoadLevel(currentLevelName);
		}

		// A scene outside the configuration is loaded as it is.
		public static void LoadLevelByName(string name)
		{
			var level = Find(name);
			current = level == null ? currentLevelName : name;
			continuing = level?.extension != null;
			Application.LoadLevel(level?.extension ?? name);
		}

		public static void ReloadCurrent() { Application.LoadLevel(Application.loadedLevelName); }

		public static bool HasNext(Type type) { return Next(type) != null; }

		public static void LoadNext(Type type) { LoadLevelByName(Next(type).name); }

		static Level Next(Type type)
		{
			return configuration.SkipWhile(l => l.name != currentLevelName).Skip(1).FirstOrDefault(l => l.type == type);
		}

		static Level Find(string name) { return configuration.Find(l => l.name == name); }
	}

	public static class MadLevelProfile
	{
		public static void SetCompleted(string levelName, bool completed)
		{
			PlayerPrefs.SetInt(levelName + " completed", completed ? 1 : 0);
		}
	}
}
