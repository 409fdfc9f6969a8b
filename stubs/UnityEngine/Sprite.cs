// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Sprite, a rectangle of a
// texture with a pivot and a pixels-per-unit size; its bounds are what SpriteRenderer and the colliders use.

namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		Rect rectValue;
		float pivotX, pivotY;          // normalized, 0..1 over the rect
		float ppu = 100f;

		Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			if (texture == null)
			{
				Debug.LogError("Could not create a sprite: the texture is null.");
				return null;
			}
			if (rect.x < 0f || rect.y < 0f || rect.width < 0f || rect.height < 0f ||
				rect.x + rect.width > texture.width + 0.001f || rect.y + rect.height > texture.height + 0.001f)
			{
				Debug.LogError("Could not create a Sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height +
					") because the texture (" + texture.width + "x" + texture.height + ") is smaller than the rect.");
				return null;
			}
			if (pixelsPerUnit <= 0f)
			{
				Debug.LogError("Sprite.Create: pixelsPerUnit must be set to a positive number");
				return null;
			}
			Sprite s = new Sprite();
			s.rectValue = rect;
			s.pivotX = pivot.x;
			s.pivotY = pivot.y;
			s.ppu = pixelsPerUnit;
			return s;
		}

		// Local bounds in world units around the pivot.
		public Bounds bounds
		{
			get
			{
				float w = rectValue.width / ppu, h = rectValue.height / ppu;
				return new Bounds(new Vector3((0.5f - pivotX) * w, (0.5f - pivotY) * h, 0f), new Vector3(w, h, 0f));
			}
		}
	}
}

namespace UnityEngine.U2D
{
	// Scripts open this namespace (using UnityEngine.U2D) without naming anything in it; a namespace exists only with a type.
	public class SpriteAtlas : Object { }
}
