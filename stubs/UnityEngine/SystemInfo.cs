// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): SystemInfo, facts about the
// device, with plain values for this machine.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string uniqueId;

		// A stable identifier of this machine: 40 lowercase hex digits (the SHA-1 of the machine name), the
		// same on every read and every run on the machine.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (uniqueId == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes("unity-standin:" + Environment.MachineName));
					uniqueId = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return uniqueId;
			}
		}

		// Megabytes of this machine's memory (what the runtime may use of it).
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		public static int processorCount { get { return Environment.ProcessorCount; } }
	}
}
