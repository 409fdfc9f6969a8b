// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Application, facts about the
// running player. Host surface: SetPersistentDataPath(path) points persistentDataPath (and so PlayerPrefs' file)
// at a folder and reloads PlayerPrefs from it.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// The environment variable that names the data folder when the host has not set one.
		public const string DataPathVariable = "UNITY_STANDIN_DATA";

		static string dataPathOverride;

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

		// Host surface: the last address the game asked to open (nothing is opened).
		public static string LastOpenedURL { get; private set; }

		public static void OpenURL(string url)
		{
			LastOpenedURL = url;
			Debug.Log("OpenURL " + url);
		}
	}
}
