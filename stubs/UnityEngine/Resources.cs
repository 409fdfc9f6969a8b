// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Resources and
// AsyncOperation.

namespace UnityEngine
{
	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	// An operation that is already over.
	public class AsyncOperation : YieldInstruction
	{
	}
}
