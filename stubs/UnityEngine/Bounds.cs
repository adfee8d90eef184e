// Stand-in for the Unity engine: axis-aligned bounding box value type.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 itsCenter;
		private Vector3 itsExtents;

		public Bounds(Vector3 center, Vector3 size) { itsCenter = center; itsExtents = size * 0.5f; }

		public Vector3 center { get { return itsCenter; } set { itsCenter = value; } }
		public Vector3 size { get { return itsExtents * 2f; } set { itsExtents = value * 0.5f; } }
		public Vector3 extents { get { return itsExtents; } set { itsExtents = value; } }
		public Vector3 min { get { return itsCenter - itsExtents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return itsCenter + itsExtents; } set { SetMinMax(min, value); } }

		private void SetMinMax(Vector3 lo, Vector3 hi)
		{
			itsExtents = (hi - lo) * 0.5f;
			itsCenter = lo + itsExtents;
		}

		// Faces included.
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds other)
		{
			Vector3 lo = min, hi = max, olo = other.min, ohi = other.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
		}

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			SetMinMax(new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
				new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		// Squared distance from the point to the box; 0 inside.
		public float SqrDistance(Vector3 point)
		{
			float dx = Math.Max(0f, Math.Abs(point.x - itsCenter.x) - itsExtents.x);
			float dy = Math.Max(0f, Math.Abs(point.y - itsCenter.y) - itsExtents.y);
			float dz = Math.Max(0f, Math.Abs(point.z - itsCenter.z) - itsExtents.z);
			return dx * dx + dy * dy + dz * dz;
		}

		public override bool Equals(object other)
		{
			if (!(other is Bounds)) return false;
			Bounds b = (Bounds)other;
			return itsCenter.Equals(b.itsCenter) && itsExtents.Equals(b.itsExtents);
		}
		public override int GetHashCode() { return itsCenter.GetHashCode() ^ (itsExtents.GetHashCode() << 2); }
		public override string ToString()
		{
			return "Center: " + itsCenter.ToString() + ", Extents: " + itsExtents.ToString();
		}
	}
}
