/*
 * Device checks. IsLowEndDevice is true on a device with little memory or a single core, where TV
 * hides its screens; the limits are LowEndMemoryMB and LowEndProcessorCount.
 */
using UnityEngine;

namespace Zalmera
{
	public static class General
	{
		public const int LowEndMemoryMB = 1536;
		public const int LowEndProcessorCount = 2;

		public static bool IsLowEndDevice ()
		{
			return SystemInfo.systemMemorySize < LowEndMemoryMB || SystemInfo.processorCount < LowEndProcessorCount;
		}
	}
}
