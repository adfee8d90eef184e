// Stand-in for the Unity engine: Transform, a node of the scene hierarchy with local and world placement.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform itsParent;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return itsParent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentLocal(Transform theParent)
		{
			if (itsParent != null) itsParent.children.Remove(this);
			itsParent = theParent;
			if (theParent != null) theParent.children.Add(this);
		}

		public Vector3 position
		{
			get { return itsParent == null ? localPosition : itsParent.TransformPoint(localPosition); }
			set { localPosition = itsParent == null ? value : itsParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return itsParent == null ? localRotation : itsParent.rotation * localRotation; }
			set { localRotation = itsParent == null ? value : Quaternion.Inverse(itsParent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		/// <summary>
		/// Scale plays no part here, unlike Unity, whose TransformPoint also applies the
		/// transform's scale; InverseTransformPoint below likewise skips it.
		/// </summary>
		public Vector3 TransformPoint(Vector3 point) { return position + rotation * point; }
		public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }

		public Transform Find(string name)
		{
			Transform found = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in found.children) if (child.gameObject.name == part) { next = child; break; }
				if (next == null) return null;
				found = next;
			}
			return found;
		}

		public bool IsChildOf(Transform theParent)
		{
			for (Transform t = this; t != null; t = t.itsParent) if (ReferenceEquals(t, theParent)) return true;
			return false;
		}
	}
}
