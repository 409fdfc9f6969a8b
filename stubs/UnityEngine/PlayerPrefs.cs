// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): PlayerPrefs, small values kept
// between runs. They live in the file "playerprefs.txt" in Application.persistentDataPath, one key a line:
// a type letter (i int, f float, s string), a tab, the key, a tab, the value, with backslash, tab, newline and
// carriage return written as \\ \t \n \r. The file is read on first access (and again after Reload) and written
// on every Set and Save, so a restart keeps the values.
// Host surface: PlayerPrefs.Reload() forgets what is in memory so the next access reads the file again
// (Application.SetPersistentDataPath calls it); FilePath is the file in use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public const string FileName = "playerprefs.txt";

		class Entry
		{
			public char type;
			public int intValue;
			public float floatValue;
			public string stringValue;
		}

		static readonly object gate = new object();
		static Dictionary<string, Entry> entries;
		static string loadedPath;

		public static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		// Host surface: drop the values in memory; the next access reads the file again.
		public static void Reload()
		{
			lock (gate)
			{
				entries = null;
				loadedPath = null;
			}
		}

		public static void SetInt(string key, int value)
		{
			Entry e = new Entry();
			e.type = 'i';
			e.intValue = value;
			Set(key, e);
		}

		public static void SetString(string key, string value)
		{
			Entry e = new Entry();
			e.type = 's';
			e.stringValue = value ?? "";
			Set(key, e);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		// defaultValue when the key is missing or holds another type.
		public static int GetInt(string key, int defaultValue)
		{
			Entry e = Get(key);
			return e != null && e.type == 'i' ? e.intValue : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			Entry e = Get(key);
			return e != null && e.type == 's' ? e.stringValue : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Get(key) != null;
		}

		// Writes the file (it is also written on every change).
		public static void Save()
		{
			lock (gate)
			{
				EnsureLoaded();
				WriteFile();
			}
		}

		static void CheckKey(string key)
		{
			if (key == null) throw new ArgumentNullException("key");
		}

		static void Set(string key, Entry e)
		{
			CheckKey(key);
			lock (gate)
			{
				EnsureLoaded();
				entries[key] = e;
				WriteFile();
			}
		}

		static Entry Get(string key)
		{
			CheckKey(key);
			lock (gate)
			{
				EnsureLoaded();
				Entry e;
				return entries.TryGetValue(key, out e) ? e : null;
			}
		}

		static void EnsureLoaded()
		{
			if (entries != null) return;
			entries = new Dictionary<string, Entry>();
			loadedPath = FilePath;
			if (!File.Exists(loadedPath)) return;
			foreach (string line in File.ReadAllLines(loadedPath, Encoding.UTF8))
			{
				if (line.Length == 0) continue;
				string[] parts = line.Split('\t');
				if (parts.Length != 3 || parts[0].Length != 1) continue;
				Entry e = new Entry();
				e.type = parts[0][0];
				string value = Unescape(parts[2]);
				if (e.type == 'i')
				{
					if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out e.intValue)) continue;
				}
				else if (e.type == 'f')
				{
					if (!float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out e.floatValue)) continue;
				}
				else if (e.type == 's')
				{
					e.stringValue = value;
				}
				else
				{
					continue;
				}
				entries[Unescape(parts[1])] = e;
			}
		}

		static void WriteFile()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, Entry> pair in entries)
			{
				string value;
				if (pair.Value.type == 'i') value = pair.Value.intValue.ToString(CultureInfo.InvariantCulture);
				else if (pair.Value.type == 'f') value = pair.Value.floatValue.ToString("R", CultureInfo.InvariantCulture);
				else value = pair.Value.stringValue;
				sb.Append(pair.Value.type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			string path = loadedPath ?? FilePath;
			string folder = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
			// Written beside the file and moved over it, so a crash never leaves half a file.
			string temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
			File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
			File.Move(temp, path, true);
		}

		static string Escape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				if (c == '\\') sb.Append("\\\\");
				else if (c == '\t') sb.Append("\\t");
				else if (c == '\n') sb.Append("\\n");
				else if (c == '\r') sb.Append("\\r");
				else sb.Append(c);
			}
			return sb.ToString();
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					if (n == 't') sb.Append('\t');
					else if (n == 'n') sb.Append('\n');
					else if (n == 'r') sb.Append('\r');
					else sb.Append(n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
