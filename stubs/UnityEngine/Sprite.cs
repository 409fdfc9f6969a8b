// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Sprite, a rectangle of a
// texture with a pivot and a pixels-per-unit size; its bounds are what SpriteRenderer and the colliders use.
using System;

namespace UnityEngine
{
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }
	public enum SpritePackingMode { Tight = 0, Rectangle = 1 }
	public enum SpriteAlignment { Center = 0, TopLeft = 1, TopCenter = 2, TopRight = 3, LeftCenter = 4, RightCenter = 5, BottomLeft = 6, BottomCenter = 7, BottomRight = 8, Custom = 9 }

	public sealed class Sprite : Object
	{
		Texture2D textureValue;
		Rect rectValue;
		float pivotX, pivotY;          // normalized, 0..1 over the rect
		float ppu = 100f;
		Vector4 borderValue;

		Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, new Vector4(0f, 0f, 0f, 0f)); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, new Vector4(0f, 0f, 0f, 0f)); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, new Vector4(0f, 0f, 0f, 0f)); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, new Vector4(0f, 0f, 0f, 0f)); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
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
			s.textureValue = texture;
			s.rectValue = rect;
			s.pivotX = pivot.x;
			s.pivotY = pivot.y;
			s.ppu = pixelsPerUnit;
			s.borderValue = border;
			return s;
		}

		public Texture2D texture { get { return textureValue; } }
		public Texture2D associatedAlphaSplitTexture { get { return null; } }
		public Rect rect { get { return rectValue; } }
		public Rect textureRect { get { return rectValue; } }
		public Vector2 textureRectOffset { get { return new Vector2(0f, 0f); } }
		public float pixelsPerUnit { get { return ppu; } }
		public Vector4 border { get { return borderValue; } }
		public bool packed { get { return false; } }
		public SpritePackingMode packingMode { get { return SpritePackingMode.Rectangle; } }
		// In pixels from the rect's bottom left corner, as Unity reports it.
		public Vector2 pivot { get { return new Vector2(pivotX * rectValue.width, pivotY * rectValue.height); } }

		// Local bounds in world units around the pivot.
		public Bounds bounds
		{
			get
			{
				float w = rectValue.width / ppu, h = rectValue.height / ppu;
				return new Bounds(new Vector3((0.5f - pivotX) * w, (0.5f - pivotY) * h, 0f), new Vector3(w, h, 0f));
			}
		}

		// The rectangle as a quad: bottom left, top left, top right, bottom right (local units).
		public Vector2[] vertices
		{
			get
			{
				float w = rectValue.width / ppu, h = rectValue.height / ppu;
				float x0 = -pivotX * w, y0 = -pivotY * h;
				return new Vector2[] { new Vector2(x0, y0), new Vector2(x0, y0 + h), new Vector2(x0 + w, y0 + h), new Vector2(x0 + w, y0) };
			}
		}
		public ushort[] triangles { get { return new ushort[] { 0, 1, 2, 2, 3, 0 }; } }
		public Vector2[] uv
		{
			get
			{
				float tw = textureValue != null && textureValue.width > 0 ? textureValue.width : 1f;
				float th = textureValue != null && textureValue.height > 0 ? textureValue.height : 1f;
				float u0 = rectValue.x / tw, v0 = rectValue.y / th, u1 = (rectValue.x + rectValue.width) / tw, v1 = (rectValue.y + rectValue.height) / th;
				return new Vector2[] { new Vector2(u0, v0), new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0) };
			}
		}
	}
}

namespace UnityEngine.U2D
{
	// Sprites packed together under a tag; the stand-in holds the sprites it is given.
	public class SpriteAtlas : Object
	{
		internal readonly System.Collections.Generic.List<Sprite> sprites = new System.Collections.Generic.List<Sprite>();

		public string tag { get; set; } = "";
		public bool isVariant { get { return false; } }
		public int spriteCount { get { return sprites.Count; } }

		public bool CanBindTo(Sprite sprite) { return sprite != null && sprites.Contains(sprite); }
		public Sprite GetSprite(string name)
		{
			foreach (Sprite s in sprites) if (s != null && s.name == name) return s;
			return null;
		}
		public int GetSprites(Sprite[] sprites)
		{
			if (sprites == null) return 0;
			int n = System.Math.Min(sprites.Length, this.sprites.Count);
			for (int i = 0; i < n; i++) sprites[i] = this.sprites[i];
			return n;
		}
		public int GetSprites(Sprite[] sprites, string name)
		{
			if (sprites == null) return 0;
			int n = 0;
			foreach (Sprite s in this.sprites) if (s != null && s.name == name && n < sprites.Length) sprites[n++] = s;
			return n;
		}
	}
}
