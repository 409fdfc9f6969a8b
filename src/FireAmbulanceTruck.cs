/*
 * An empty behaviour whose Start does nothing.
 */
using UnityEngine;

namespace Zalmera
{
		public class FireAmbulanceTruck : MonoBehaviour
		{
				// Use this for initialization
				void Start ()
				{
		
				}
		}
}
