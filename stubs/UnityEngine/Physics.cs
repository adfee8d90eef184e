// Stand-in for the Unity engine: plain colliders with world bounds, the character controller and sphere overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public abstract Bounds bounds { get; }

		internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 c = t.TransformPoint(center);
			Quaternion r = t.rotation;
			// Transform scale is not applied to the size here; Unity's bounds include it.
			Vector3 ax = r * new Vector3(size.x, 0, 0), ay = r * new Vector3(0, size.y, 0), az = r * new Vector3(0, 0, size.z);
			var extent = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			return new Bounds(c, extent);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return BoxBounds(transform, center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2); } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public override Bounds bounds
		{
			get { return sharedMesh == null ? new Bounds(transform.position, Vector3.zero) : BoxBounds(transform, sharedMesh.bounds.center, sharedMesh.bounds.size); }
		}
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float height = 2;
		public float radius = 0.5f;
		[NonSerialized] private bool itsGrounded;

		public bool isGrounded { get { return itsGrounded; } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2, height, radius * 2)); } }

		/// Moves by the motion; it lands on top of a solid collider below only when moving down onto it.
		public void Move(Vector3 motion)
		{
			// Nothing blocks sideways or upward motion here; Unity's controller collides in every
			// direction.
			Transform t = transform;
			float bottom = bounds.min.y;
			Vector3 target = t.position + motion;
			itsGrounded = false;
			if (motion.y < 0)
			{
				float landing = float.NegativeInfinity;
				foreach (Collider c in Physics.Solids())
				{
					if (c is CharacterController || c.transform.IsChildOf(t)) continue;
					Bounds b = c.bounds;
					if (target.x < b.min.x || b.max.x < target.x || target.z < b.min.z || b.max.z < target.z) continue;
					float top = b.max.y;
					if (bottom >= top - 0.0001f && bottom + motion.y <= top) landing = Mathf.Max(landing, top);
				}
				if (!float.IsNegativeInfinity(landing))
				{
					target.y = t.position.y + landing - bottom;
					itsGrounded = true;
				}
			}
			t.position = target;
		}
	}

	public static class Physics
	{
		internal static IEnumerable<Collider> All()
		{
			foreach (GameObject go in Driver.scene.ToArray())
				if (go)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled && col) yield return col;
		}

		internal static IEnumerable<Collider> Solids()
		{
			foreach (Collider c in All()) if (!c.isTrigger) yield return c;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var found = new List<Collider>();
			// Tests the axis-aligned bounds, not the real collider shape that Unity tests.
			foreach (Collider c in All()) if (c.bounds.SqrDistance(position) <= radius * radius) found.Add(c);
			return found.ToArray();
		}
	}
}
