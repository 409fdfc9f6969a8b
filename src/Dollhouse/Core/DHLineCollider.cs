/*
 * Exposes the object's EdgeCollider2D, looked up lazily on first access and cached, together with
 * a width and colour for the line.
 */
using UnityEngine;

namespace Dollhouse.Core 
{
	public class DHLineCollider : MonoBehaviour {
	
        private EdgeCollider2D _collider;
		public float width = 1f;
		public Color lineColor = new Color(0.120f,0.700f,0.125f,1.000f);

		public EdgeCollider2D Collider
		{
			get
			{
				if (_collider == null)
				{
					_collider = GetComponent<EdgeCollider2D>();
				}

				return _collider;
			}
		}

	}
}
