// Stand-in for the Unity engine: plain holders for what would be drawn (no device behind them).
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		private readonly string itsText;
		public TextAsset(string name, string text) { this.name = name; itsText = text; }
		public string text { get { return itsText; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;

		/// True while enabled, in the scene and inside the main camera's view.
		public bool isVisible
		{
			get
			{
				Camera main = Camera.main;
				if (!enabled || !gameObject.inScene || !main) return false;
				// Only the transform's position is tested, and against the main camera alone,
				// unlike Unity, where the renderer counts as visible when any camera sees its
				// bounds.
				Vector3 v = main.WorldToViewportPoint(transform.position);
				return 0 <= v.x && v.x <= 1 && 0 <= v.y && v.y <= 1 && main.nearClipPlane <= v.z && v.z <= main.farClipPlane;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Projector : Behaviour { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission;
		public float maxEmission;
	}

	public static class Shader
	{
		/// <summary>
		/// Empty in this stub, while Unity's call prewarms all shaders.
		/// </summary>
		public static void WarmupAllShaders() { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public void Clear()
		{
			vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; triangles = new int[0];
			bounds = new Bounds();
		}

		public void Optimize() { }

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			bounds = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) bounds.Encapsulate(v);
		}

		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
				Vector3 n = Vector3.Cross(b - a, c - a);
				for (int k = 0; k < 3; k++) normals[triangles[i + k]] = normals[triangles[i + k]] + n;
			}
			for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}
}
