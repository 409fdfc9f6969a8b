// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Application, facts about the
// running player. Host surface: SetPersistentDataPath(path) points persistentDataPath (and so PlayerPrefs' file)
// at a folder and reloads PlayerPrefs from it; QuitRequested tells whether the game called Quit.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public static class Application
	{
		// The environment variable that names the data folder when the host has not set one.
		public const string DataPathVariable = "UNITY_STANDIN_DATA";

		static string dataPathOverride;
		static int frameRate = -1;

		// The folder for files kept between runs: the folder given to SetPersistentDataPath, else the
		// environment variable UNITY_STANDIN_DATA, else "standin-data" under the OS temp folder. It is
		// created when read.
		public static string persistentDataPath
		{
			get
			{
				string path = dataPathOverride;
				if (string.IsNullOrEmpty(path)) path = Environment.GetEnvironmentVariable(DataPathVariable);
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "standin-data");
				try { Directory.CreateDirectory(path); } catch (Exception) { }
				return path;
			}
		}

		// Host surface: use this folder for persistentDataPath (null or "" goes back to the default) and
		// reload PlayerPrefs from it.
		public static void SetPersistentDataPath(string path)
		{
			dataPathOverride = path;
			PlayerPrefs.Reload();
		}

		// The platform the stand-in runs on (a desktop player: never the editor, never mobile).
		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isEditor { get { return false; } }

		public static bool isMobilePlatform { get { return false; } }

		// Kept only; the host decides how fast frames run. -1 is Unity's "platform default".
		public static int targetFrameRate
		{
			get { return frameRate; }
			set { frameRate = value; }
		}

		// Host surface: true once the game has called Quit (the process is not ended).
		public static bool QuitRequested { get; set; }

		// Records the request; the host decides whether to stop.
		public static void Quit()
		{
			QuitRequested = true;
		}

		// Host surface: the last address the game asked to open (nothing is opened).
		public static string LastOpenedURL { get; private set; }

		public static void OpenURL(string url)
		{
			LastOpenedURL = url;
			Debug.Log("OpenURL " + url);
		}
	}
}
