// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): rendering state only —
// Renderer, SpriteRenderer, SortingLayer, Material and Shader, and the frame's visibility pass.
//
// Nothing is drawn. A renderer keeps its sorting layer and order, material and bounds; SpriteRenderer's bounds
// come from its sprite and its transform. After LateUpdate (EngineHost.RenderFrame) every renderer's bounds are
// compared with Camera.main's orthographic view: when one starts overlapping it the scripts on its object get
// OnBecameVisible, when it stops (or the renderer is disabled or its object deactivated) OnBecameInvisible;
// Renderer.isVisible tells the result. A renderer first seen inside the view gets OnBecameVisible, first seen
// outside nothing. The same pass advances Animators and ParticleSystems.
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

		static partial void ResetRender()
		{
			RenderTexture.ResetActive();
		}
	}

	public struct SortingLayer
	{
		static readonly List<string> names = new List<string> { "Default" };
		int idValue;

		// Ids and values are given in the order names are first used; "Default" is 0.
		public int id { get { return idValue; } }
		public string name { get { return IDToName(idValue); } }
		public int value { get { return GetLayerValueFromID(idValue); } }

		public static SortingLayer[] layers
		{
			get
			{
				SortingLayer[] all = new SortingLayer[names.Count];
				for (int i = 0; i < all.Length; i++) all[i].idValue = i;
				return all;
			}
		}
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
		public static int GetLayerValueFromID(int id) { return IsValid(id) ? id : 0; }
		public static int GetLayerValueFromName(string name) { return NameToID(name); }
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
		public bool isVisible { get { return visibilityId == GetInstanceID() && visibleValue; } }
		public Bounds bounds { get { return WorldBounds(); } }

		public int sortingLayerID { get { return sortingLayerIdValue; } set { sortingLayerIdValue = SortingLayer.IsValid(value) ? value : 0; } }
		public string sortingLayerName { get { return SortingLayer.IDToName(sortingLayerIdValue); } set { sortingLayerIdValue = SortingLayer.NameToID(value); } }
		// Unity keeps the order in a 16-bit range.
		public int sortingOrder { get { return sortingOrderValue; } set { sortingOrderValue = Math.Max(-32768, Math.Min(32767, value)); } }

		public bool receiveShadows { get; set; }
		public int lightmapIndex { get; set; }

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
		public Material[] sharedMaterials
		{
			get { Material m = sharedMaterial; return m != null ? new Material[] { m } : new Material[0]; }
			set { sharedMaterialValue = value != null && value.Length > 0 ? value[0] : null; }
		}
		public Material[] materials
		{
			get { return new Material[] { material }; }
			set { sharedMaterials = value; }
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

	public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
	public enum SpriteTileMode { Continuous = 0, Adaptive = 1 }
	public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

	public sealed class SpriteRenderer : Renderer
	{
		Sprite spriteValue;
		Color colorValue = new Color(1f, 1f, 1f, 1f);
		bool flipXValue, flipYValue;
		SpriteDrawMode drawModeValue;
		Vector2 sizeValue;
		static Material spritesDefault;

		public Sprite sprite
		{
			get { return spriteValue; }
			set
			{
				spriteValue = value;
				if (value != null && drawModeValue == SpriteDrawMode.Simple) { Bounds b = value.bounds; sizeValue = new Vector2(b.size.x, b.size.y); }
			}
		}
		public Color color { get { return colorValue; } set { colorValue = value; } }
		public bool flipX { get { return flipXValue; } set { flipXValue = value; } }
		public bool flipY { get { return flipYValue; } set { flipYValue = value; } }
		public SpriteDrawMode drawMode { get { return drawModeValue; } set { drawModeValue = value; } }
		public SpriteTileMode tileMode { get; set; }
		public SpriteMaskInteraction maskInteraction { get; set; }
		// The size drawn in Sliced and Tiled mode; in Simple mode the sprite's own size.
		public Vector2 size
		{
			get
			{
				if (drawModeValue == SpriteDrawMode.Simple && spriteValue != null) { Bounds b = spriteValue.bounds; return new Vector2(b.size.x, b.size.y); }
				return sizeValue;
			}
			set { sizeValue = value; }
		}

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
			if (drawModeValue != SpriteDrawMode.Simple)
			{
				Vector2 p = spriteValue.pivot;
				Rect r = spriteValue.rect;
				float px = r.width > 0f ? p.x / r.width : 0.5f, py = r.height > 0f ? p.y / r.height : 0.5f;
				w = sizeValue.x; h = sizeValue.y;
				cx = (0.5f - px) * w; cy = (0.5f - py) * h;
			}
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
		public static int PropertyToID(string name) { return Animator.StringToHash(name); }
		public bool isSupported { get { return true; } }
		public int renderQueue { get { return 2000; } }
	}

	public class Material : Object
	{
		internal Object owner;
		Shader shaderValue;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		readonly List<string> keywords = new List<string>();
		int renderQueueValue = -1;

		public Material(Shader shader)
		{
			shaderValue = shader;
			name = shader != null ? shader.name : "";
		}
		public Material(Material source)
		{
			if (source == null) throw new ArgumentNullException("source");
			name = source.name;
			shaderValue = source.shaderValue;
			renderQueueValue = source.renderQueueValue;
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader { get { return shaderValue; } set { shaderValue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public int renderQueue { get { return renderQueueValue >= 0 ? renderQueueValue : (shaderValue != null ? shaderValue.renderQueue : 2000); } set { renderQueueValue = value; } }
		public string[] shaderKeywords { get { return keywords.ToArray(); } set { keywords.Clear(); if (value != null) keywords.AddRange(value); } }

		public bool HasProperty(string propertyName)
		{
			return textures.ContainsKey(propertyName) || colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName) ||
				vectors.ContainsKey(propertyName) || propertyName == "_MainTex" || propertyName == "_Color";
		}

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : new Vector2(0f, 0f); }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : new Vector2(1f, 1f); }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName)
		{
			Color c;
			if (colors.TryGetValue(propertyName, out c)) return c;
			return propertyName == "_Color" || propertyName == "_TintColor" ? new Color(1f, 1f, 1f, 1f) : new Color(0f, 0f, 0f, 0f);
		}
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetInt(string propertyName, int value) { floats[propertyName] = value; }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetVector(string propertyName, Vector4 vector) { vectors[propertyName] = vector; }
		public Vector4 GetVector(string propertyName) { Vector4 v; return vectors.TryGetValue(propertyName, out v) ? v : new Vector4(0f, 0f, 0f, 0f); }
		public void EnableKeyword(string keyword) { if (!keywords.Contains(keyword)) keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<string, Texture> p in mat.textures) textures[p.Key] = p.Value;
			foreach (KeyValuePair<string, Color> p in mat.colors) colors[p.Key] = p.Value;
			foreach (KeyValuePair<string, float> p in mat.floats) floats[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector4> p in mat.vectors) vectors[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector2> p in mat.offsets) offsets[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector2> p in mat.scales) scales[p.Key] = p.Value;
			foreach (string k in mat.keywords) if (!keywords.Contains(k)) keywords.Add(k);
		}
	}
}
