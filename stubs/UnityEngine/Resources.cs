// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Resources and
// AsyncOperation.
//
// Host surface (not Unity's): Resources.Register(path, asset) makes an asset loadable under that path
// (as if it were Assets/Resources/<path> in a Unity project); Register(path, null) takes it away.
// Registrations stay across EngineHost.Reset, as project assets do. Load of a path nobody registered,
// or of an asset that is not of the asked type, returns null. Paths compare without regard to case and
// with '\' read as '/'.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static void Register(string path, Object asset)
		{
			string key = Key(path);
			if (asset == null) assets.Remove(key);
			else assets[key] = asset;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (path == null || !assets.TryGetValue(Key(path), out asset) || asset == null) return null;
			return systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static string Key(string path) { return (path ?? "").Replace('\\', '/').Trim().Trim('/'); }
	}

	// An operation that is already over.
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
