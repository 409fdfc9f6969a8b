/*
 * Sorting values carried by an object for the pickables that land on it or sit in it. PickController
 * writes them together with its renderers (SetSpritesSortingOrders, SetSortingOrderTo) and reads
 * them from what it lands on; item scripts read them from containers. The layer names are the
 * strings SetSortingOrderTo receives (Enum.Parse).
 */
using UnityEngine;

namespace Zalmera
{
	public class OverriderSortOrder : MonoBehaviour
	{
		public enum sortNameType
		{
			S_PICK,
			S_DRAG
		}

		public int sortingOrder;
		public sortNameType sortingLayerName;
	}
}
