/*
 * Computes an axis-aligned world rectangle around the object and exposes its corners, edge
 * midpoints and centre for layout and gizmo drawing.
 */
using UnityEngine;

namespace Dollhouse.Core
{
	public class DHBounds : MonoBehaviour {
		
		private Zalmera.Rectangle _rect;
		
		public Zalmera.Rectangle Rect {
			
			get {
				
				// Every read recomputes from the sprites, so the result follows moved or resized
				// children.
				CalculateSpritesView();
				return _rect;
			}
			
		}
		
		public bool showBounds = false;
		public float rayPoint = 0.3f;

        private void CalculateSpritesView()
        {
            // Bounds start inverted so the first sprite always replaces them. Example: sprites
            // spanning x -1..1 and 0..3 give leftX -1 and rightX 3, so Width is 4 and Center.x is
            // 1.
            float leftX = float.PositiveInfinity, bottomY = float.PositiveInfinity, rightX = float.NegativeInfinity, topY = float.NegativeInfinity;
            if (GetComponentsInChildren<SpriteRenderer>().Length == 0)
            {
                Debug.LogError("### SPRITES BOUNDS: Object [" + gameObject.name + "] dosen't have any sprite!");
                // With no sprites, _rect keeps whatever values it held before.
                return;
            }

            foreach (SpriteRenderer rend in GetComponentsInChildren<SpriteRenderer>())
            {
                if (rend.bounds.min.x < leftX)
                    leftX = rend.bounds.min.x;

                if (rend.bounds.min.y < bottomY)
                    bottomY = rend.bounds.min.y;

                if (rend.bounds.max.x > rightX)
                    rightX = rend.bounds.max.x;

                if (rend.bounds.max.y > topY)
                    topY = rend.bounds.max.y;
            }
            _rect.LeftBottomCorner = new Vector2(leftX, bottomY);
            _rect.LeftTopCorner = new Vector2(leftX, topY);
            _rect.RightTopCorner = new Vector2(rightX, topY);
            _rect.RightBottomCorner = new Vector2(rightX, bottomY);
            _rect.Width = rightX - leftX;
            _rect.Height = topY - bottomY;
            // Left, Top, Right and Bottom are the midpoints of the four edges, derived from Center
            // plus or minus half the size.
            _rect.Center = new Vector2(leftX + _rect.Width / 2, bottomY + _rect.Height / 2);
            _rect.Left = new Vector2(_rect.Center.x - _rect.Width / 2, _rect.Center.y);
            _rect.Top = new Vector2(_rect.Center.x, _rect.Center.y + _rect.Height / 2);
            _rect.Right = new Vector2(_rect.Center.x + _rect.Width / 2, _rect.Center.y);
            _rect.Bottom = new Vector2(_rect.Center.x, _rect.Center.y - _rect.Height / 2);

        }

		private void CalculateColliderView(){
			if(GetComponent<BoxCollider2D>() == null){
				Debug.LogError("### COLLIDER BOUNDS: Object [" + gameObject.name + "] dosen't have any box collider!");
				return;
			}
			BoxCollider2D box = GetComponent<BoxCollider2D>();
			// This is the same rectangle layout as the sprite version, taken from the box
			// collider's world bounds instead.
			float leftX= box.bounds.min.x, bottomY= box.bounds.min.y, rightX= box.bounds.max.x, topY= box.bounds.max.y;
			_rect.LeftBottomCorner = new Vector2(leftX, bottomY);
			_rect.LeftTopCorner = new Vector2(leftX, topY);
			_rect.RightTopCorner = new Vector2(rightX, topY);
			_rect.RightBottomCorner = new Vector2(rightX, bottomY);
			_rect.Width = rightX - leftX;
			_rect.Height = topY - bottomY;
			_rect.Center = new Vector2(leftX + _rect.Width / 2, bottomY + _rect.Height / 2);
			_rect.Left = new Vector2(_rect.Center.x - _rect.Width / 2, _rect.Center.y);
			_rect.Top = new Vector2(_rect.Center.x, _rect.Center.y + _rect.Height / 2);
			_rect.Right = new Vector2(_rect.Center.x + _rect.Width / 2, _rect.Center.y);
			_rect.Bottom = new Vector2(_rect.Center.x, _rect.Center.y - _rect.Height / 2);
		}
	    
		/// <summary>
		/// Draws the outline in magenta, with spheres of radius rayPoint on the centre, the four
		/// corners and the four edge midpoints.
		/// </summary>
		private void DrawPerimeter()
		{
			Gizmos.color = Color.magenta;
			Gizmos.DrawLine(_rect.LeftBottomCorner, _rect.LeftTopCorner);
			Gizmos.DrawLine(_rect.LeftTopCorner, _rect.RightTopCorner);
			Gizmos.DrawLine(_rect.RightTopCorner, _rect.RightBottomCorner);
			Gizmos.DrawLine(_rect.RightBottomCorner, _rect.LeftBottomCorner);
			 
			Gizmos.DrawSphere(_rect.Center, rayPoint);
			 
			Gizmos.DrawSphere(_rect.LeftBottomCorner, rayPoint);
			Gizmos.DrawSphere(_rect.LeftTopCorner, rayPoint);
			Gizmos.DrawSphere(_rect.RightTopCorner, rayPoint);
			Gizmos.DrawSphere(_rect.RightBottomCorner, rayPoint);
			 
			Gizmos.DrawSphere(_rect.Left, rayPoint);
			Gizmos.DrawSphere(_rect.Top, rayPoint);
			Gizmos.DrawSphere(_rect.Right, rayPoint);
			Gizmos.DrawSphere(_rect.Bottom, rayPoint);
		}
		
	}
}
