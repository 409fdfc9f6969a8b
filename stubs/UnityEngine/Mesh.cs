// Stand-in for the Unity engine (plain, for running the game's scripts off-engine): Mesh, MeshFilter and
// MeshRenderer as data holders (vertices, uv, the material's texture); nothing is drawn.
using System;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		internal Object owner;
		Vector3[] verticesValue = new Vector3[0];
		Vector2[] uvValue = new Vector2[0];
		Bounds boundsValue;
		bool boundsSet;

		public Mesh() { }

		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.name = name;
			m.verticesValue = (Vector3[])verticesValue.Clone();
			m.uvValue = (Vector2[])uvValue.Clone();
			m.boundsValue = boundsValue;
			m.boundsSet = boundsSet;
			return m;
		}

		// Unity hands out copies of the arrays; changes count once they are assigned back.
		public Vector3[] vertices { get { return (Vector3[])verticesValue.Clone(); } set { verticesValue = value != null ? (Vector3[])value.Clone() : new Vector3[0]; boundsSet = false; } }
		public Vector2[] uv { get { return (Vector2[])uvValue.Clone(); } set { uvValue = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public int vertexCount { get { return verticesValue.Length; } }
		public Bounds bounds
		{
			get { return boundsSet ? boundsValue : VertexBounds(); }
			set { boundsValue = value; boundsSet = true; }
		}

		Bounds VertexBounds()
		{
			if (verticesValue.Length == 0) return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
			Vector3 min = verticesValue[0], max = verticesValue[0];
			foreach (Vector3 v in verticesValue)
			{
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			return new Bounds(new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, (min.z + max.z) * 0.5f),
				new Vector3(max.x - min.x, max.y - min.y, max.z - min.z));
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh meshValue;

		public Mesh sharedMesh { get { return meshValue; } set { meshValue = value; } }
		// Unity's per-filter copy: the first read makes an instance of the shared mesh (or a new empty mesh
		// when none is set) that only this filter uses.
		public Mesh mesh
		{
			get
			{
				if (meshValue != null && ReferenceEquals(meshValue.owner, this)) return meshValue;
				Mesh instance = meshValue != null ? meshValue.Copy() : new Mesh();
				instance.name = (meshValue != null ? meshValue.name : "") + " Instance";
				instance.owner = this;
				meshValue = instance;
				return instance;
			}
			set { meshValue = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
		internal override bool HasContent()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			return f != null && f.sharedMesh != null && f.sharedMesh.vertexCount > 0;
		}
		internal override Bounds WorldBounds()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			if (f == null || f.sharedMesh == null || f.sharedMesh.vertexCount == 0) return base.WorldBounds();
			Bounds local = f.sharedMesh.bounds;
			return TransformedBox(transform, local.center, local.size);
		}
	}
}
