// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): LayerMask, a bit mask of layers,
// and the layer-name registry. There is no project settings file, so a layer name gets its number on first use:
// the built-in names are Default = 0, TransparentFX = 1, "Ignore Raycast" = 2, Water = 4, UI = 5, and each new
// name takes the next free number from 8 up to 31 (after that NameToLayer gives -1, as Unity does for an unknown
// name). The registry is process-wide and is kept across host resets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		[SerializeField] int m_Mask;

		static readonly object gate = new object();
		static readonly string[] names = new string[32];
		static readonly Dictionary<string, int> numbers = new Dictionary<string, int>();

		static LayerMask()
		{
			Define(0, "Default");
			Define(1, "TransparentFX");
			Define(2, "Ignore Raycast");
			Define(4, "Water");
			Define(5, "UI");
		}

		static void Define(int layer, string name)
		{
			names[layer] = name;
			numbers[name] = layer;
		}

		// The mask's bits, one per layer.
		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}

		// The layer number of the name; a name not seen before gets the next free number (8..31).
		// A null or empty name, or no free number left, gives -1.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (gate)
			{
				int layer;
				if (numbers.TryGetValue(layerName, out layer)) return layer;
				for (int i = 8; i < 32; i++)
				{
					if (names[i] == null)
					{
						Define(i, layerName);
						return i;
					}
				}
				return -1;
			}
		}

		// The mask with the bit of each named layer set (names are numbered on first use, as NameToLayer).
		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null) throw new ArgumentNullException("layerNames");
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1) mask |= 1 << layer;
			}
			return mask;
		}
	}
}
