/*
 * Marks a character's hands and remembers what each holds (BoxingGlove writes, HandleCast reads).
 */
using UnityEngine;

namespace Zalmera
{
	public class Hand : MonoBehaviour
	{
		public PickController leftHandItem;
		public PickController rightHandItem;
	}
}
