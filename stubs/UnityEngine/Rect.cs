// Stand-in for the Unity engine: 2D rectangle value type.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Rectangle stored as corner position plus size; every edge property is computed from or
	/// written back into those four floats, and == and Equals both compare all four.
	/// </summary>
	public struct Rect
	{
		private float itsX;
		private float itsY;
		private float itsWidth;
		private float itsHeight;

		public Rect(float x, float y, float width, float height) { itsX = x; itsY = y; itsWidth = width; itsHeight = height; }

		public float x { get { return itsX; } set { itsX = value; } }
		public float y { get { return itsY; } set { itsY = value; } }
		public float width { get { return itsWidth; } set { itsWidth = value; } }
		public float height { get { return itsHeight; } set { itsHeight = value; } }

		// Setting a min or max edge keeps the opposite edge in place.
		public float xMin { get { return itsX; } set { float m = xMax; itsX = value; itsWidth = m - itsX; } }
		public float yMin { get { return itsY; } set { float m = yMax; itsY = value; itsHeight = m - itsY; } }
		public float xMax { get { return itsX + itsWidth; } set { itsWidth = value - itsX; } }
		public float yMax { get { return itsY + itsHeight; } set { itsHeight = value - itsY; } }

		// Min edges included, max edges excluded.
		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}
		public bool Contains(Vector3 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public static bool operator ==(Rect a, Rect b)
		{
			return a.itsX == b.itsX && a.itsY == b.itsY && a.itsWidth == b.itsWidth && a.itsHeight == b.itsHeight;
		}
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (!(other is Rect)) return false;
			Rect r = (Rect)other;
			return itsX.Equals(r.itsX) && itsY.Equals(r.itsY) && itsWidth.Equals(r.itsWidth) && itsHeight.Equals(r.itsHeight);
		}
		public override int GetHashCode()
		{
			return itsX.GetHashCode() ^ (itsWidth.GetHashCode() << 2) ^ (itsY.GetHashCode() >> 2) ^ (itsHeight.GetHashCode() >> 1);
		}
		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(x:" + itsX.ToString("F2", c) + ", y:" + itsY.ToString("F2", c) + ", width:" + itsWidth.ToString("F2", c) + ", height:" + itsHeight.ToString("F2", c) + ")";
		}
	}
}
