// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): rendering state only —
// Renderer, SpriteRenderer, SortingLayer, Material and Shader, and the frame's visibility pass.
//
// Nothing is drawn. A renderer keeps its sorting layer and order, material and bounds; SpriteRenderer's bounds
// come from its sprite and its transform. After LateUpdate (EngineHost.RenderFrame) every renderer's bounds are
// compared with Camera.main's orthographic view: when one starts overlapping it the scripts on its object get
// OnBecameVisible, when it stops (or the renderer is disabled or its object deactivated) OnBecameInvisible.
// A renderer first seen inside the view gets OnBecameVisible, first seen outside nothing. The same pass advances Animators and ParticleSystems.
//
// Host surface (not Unity's): EngineHost.MakeSprite(name, widthPixels, heightPixels[, pixelsPerUnit]) makes a
// blank placeholder sprite with a centered pivot.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		public static Sprite MakeSprite(string name, int widthPixels, int heightPixels) { return MakeSprite(name, widthPixels, heightPixels, 100f); }
		public static Sprite MakeSprite(string name, int widthPixels, int heightPixels, float pixelsPerUnit)
		{
			Texture2D texture = new Texture2D(widthPixels, heightPixels);
			texture.name = name;
			Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, widthPixels, heightPixels), new Vector2(0.5f, 0.5f), pixelsPerUnit);
			sprite.name = name;
			return sprite;
		}

		static partial void RenderFrame()
		{
			List<Animator> animators = new List<Animator>();
			List<ParticleSystem> systems = new List<ParticleSystem>();
			List<Renderer> renderers = new List<Renderer>();
			foreach (GameObject go in AllGameObjects())
				foreach (Component c in go.components)
				{
					if (c.destroyed) continue;
					if (c is Animator) animators.Add((Animator)c);
					else if (c is ParticleSystem) systems.Add((ParticleSystem)c);
					else if (c is Renderer) renderers.Add((Renderer)c);
				}
			foreach (Animator a in animators) if (!a.destroyed) a.Advance(Time.deltaTime);
			foreach (ParticleSystem ps in systems) if (!ps.destroyed) ps.Advance(Time.deltaTime);
			Renderer.UpdateVisibility(renderers);
		}
	}

	public struct SortingLayer
	{
		static readonly List<string> names = new List<string> { "Default" };

		public static int NameToID(string name)
		{
			if (name == null) return 0;
			int i = names.IndexOf(name);
			if (i >= 0) return i;
			names.Add(name);
			return names.Count - 1;
		}
		public static string IDToName(int id) { return id >= 0 && id < names.Count ? names[id] : "<unknown layer>"; }
		public static bool IsValid(int id) { return id >= 0 && id < names.Count; }
	}

	public class Renderer : Component
	{
		internal bool enabledValue = true;
		internal bool visibleValue;
		internal int visibilityId;
		int sortingLayerIdValue;
		int sortingOrderValue;
		Material sharedMaterialValue;

		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public Bounds bounds { get { return WorldBounds(); } }

		public int sortingLayerID { get { return sortingLayerIdValue; } set { sortingLayerIdValue = SortingLayer.IsValid(value) ? value : 0; } }
		public string sortingLayerName { get { return SortingLayer.IDToName(sortingLayerIdValue); } set { sortingLayerIdValue = SortingLayer.NameToID(value); } }
		// Unity keeps the order in a 16-bit range.
		public int sortingOrder { get { return sortingOrderValue; } set { sortingOrderValue = Math.Max(-32768, Math.Min(32767, value)); } }

		public Material sharedMaterial
		{
			get { if (sharedMaterialValue == null) sharedMaterialValue = DefaultMaterial(); return sharedMaterialValue; }
			set { sharedMaterialValue = value; }
		}
		// Unity's per-renderer copy: the first read makes an instance of the shared material that only this
		// renderer uses.
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if (shared != null && ReferenceEquals(shared.owner, this)) return shared;
				Material instance = shared != null ? new Material(shared) : new Material(Shader.Find("Standard"));
				instance.name = (shared != null ? shared.name : "Default-Material") + " (Instance)";
				instance.owner = this;
				sharedMaterialValue = instance;
				return instance;
			}
			set { sharedMaterialValue = value; }
		}

		internal virtual Material DefaultMaterial() { return null; }

		// World bounds; the plain default is a point at the transform.
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, new Vector3(0f, 0f, 0f)); }
		// Whether there is anything to see (a sprite, line points, particles).
		internal virtual bool HasContent() { return true; }

		// The axis-aligned world box around a local box carried through the transform (position, rotation and
		// scale of the parents).
		internal static Bounds TransformedBox(Transform t, Vector3 center, Vector3 size)
		{
			float minX = float.PositiveInfinity, minY = float.PositiveInfinity, minZ = float.PositiveInfinity;
			float maxX = float.NegativeInfinity, maxY = float.NegativeInfinity, maxZ = float.NegativeInfinity;
			for (int i = 0; i < 8; i++)
			{
				Vector3 local = new Vector3(center.x + ((i & 1) == 0 ? -0.5f : 0.5f) * size.x,
					center.y + ((i & 2) == 0 ? -0.5f : 0.5f) * size.y,
					center.z + ((i & 4) == 0 ? -0.5f : 0.5f) * size.z);
				Vector3 p = t.TransformPoint(local);
				minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y); minZ = Math.Min(minZ, p.z);
				maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y); maxZ = Math.Max(maxZ, p.z);
			}
			return new Bounds(new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, (minZ + maxZ) * 0.5f),
				new Vector3(maxX - minX, maxY - minY, maxZ - minZ));
		}

		// The visibility pass (after LateUpdate): Camera.main's orthographic view against each renderer's bounds.
		internal static void UpdateVisibility(List<Renderer> renderers)
		{
			Camera cam = Camera.main;
			bool haveView = cam != null;
			float left = 0f, right = 0f, bottom = 0f, top = 0f;
			if (haveView)
			{
				Vector3 c = cam.transform.position;
				float halfH = cam.orthographicSize, halfW = cam.orthographicSize * cam.aspect;
				left = c.x - halfW; right = c.x + halfW; bottom = c.y - halfH; top = c.y + halfH;
			}
			foreach (Renderer r in renderers)
			{
				if (r.destroyed) continue;
				bool firstSeen = r.visibilityId != r.GetInstanceID();
				bool was = !firstSeen && r.visibleValue;
				bool now = false;
				if (haveView && r.enabledValue && r.gameObject.activeInHierarchy && r.HasContent())
				{
					Bounds b = r.WorldBounds();
					now = b.max.x >= left && b.min.x <= right && b.max.y >= bottom && b.min.y <= top;
				}
				r.visibilityId = r.GetInstanceID();
				r.visibleValue = now;
				if (now != was) SendToScripts(r.gameObject, now ? "OnBecameVisible" : "OnBecameInvisible");
			}
		}

		static void SendToScripts(GameObject go, string message)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) EngineHost.CallMessage(mb, message, null, false);
			}
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		Sprite spriteValue;
		Color colorValue = new Color(1f, 1f, 1f, 1f);
		bool flipXValue, flipYValue;
		static Material spritesDefault;

		public Sprite sprite { get { return spriteValue; } set { spriteValue = value; } }
		public Color color { get { return colorValue; } set { colorValue = value; } }
		public bool flipX { get { return flipXValue; } set { flipXValue = value; } }
		public bool flipY { get { return flipYValue; } set { flipYValue = value; } }

		internal override Material DefaultMaterial()
		{
			if (spritesDefault == null) { spritesDefault = new Material(Shader.Find("Sprites/Default")); spritesDefault.name = "Sprites-Default"; }
			return spritesDefault;
		}

		internal override bool HasContent() { return spriteValue != null; }

		// The sprite's rectangle around its pivot, flipped about the pivot, carried through the transform.
		internal override Bounds WorldBounds()
		{
			if (spriteValue == null) return base.WorldBounds();
			Bounds local = spriteValue.bounds;
			float cx = local.center.x, cy = local.center.y, w = local.size.x, h = local.size.y;
			if (flipXValue) cx = -cx;
			if (flipYValue) cy = -cy;
			return TransformedBox(transform, new Vector3(cx, cy, 0f), new Vector3(w, h, 0f));
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		Shader() { }

		// Every name is found: the stand-in has no shader files, so a shader is made for each name asked for.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!found.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				found[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		internal Object owner;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader)
		{
			name = shader != null ? shader.name : "";
		}
		public Material(Material source)
		{
			if (source == null) throw new ArgumentNullException("source");
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<string, Texture> p in mat.textures) textures[p.Key] = p.Value;
		}
	}
}
