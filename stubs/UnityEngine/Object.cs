// Stand-in for the Unity engine: the base of every engine object (a destroyed object reads as false and == null).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int itsCount;
		[NonSerialized] internal readonly int id = ++itsCount;
		[NonSerialized] internal bool isDestroyed;
		[NonSerialized] private string itsName = "";

		public string name { get { return itsName; } set { itsName = value; } }

		public static implicit operator bool(Object theObject) { return !ReferenceEquals(theObject, null) && !theObject.isDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static void Destroy(Object theObject)
		{
			if (!theObject) return;
			// A Transform is skipped without a message; Unity logs an error for it instead.
			if (theObject is GameObject || (theObject is Component && !(theObject is Transform))) Driver.MarkDestroy(theObject);
			else if (!(theObject is Component)) theObject.isDestroyed = true;
		}

		public static Object Instantiate(Object original) { return Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, (Vector3?)position, (Quaternion?)rotation); }

		private static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject or Component can be cloned here, and any other Object fails this
			// cast, while Unity also clones assets such as materials.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyHierarchy(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map) if (pair.Value is Component c) CopyFields(pair.Key, c, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			Driver.Enter(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			map[source] = copy;
			foreach (Component c in source.components)
			{
				Component made = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType());
				map[c] = made;
				if (!(c is Transform)) copy.Attach(made);
			}
			copy.transform.SetParentLocal(parent);
			foreach (Transform child in source.transform.children.ToArray()) CopyHierarchy(child.gameObject, copy.transform, map);
			return copy;
		}

		private static void CopyFields(object from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value is Array array && !(value is string))
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			// Only arrays get copied element by element; a List or a plain class object stays
			// shared with the original, whereas Unity gives the clone its own copy.
			if (value != null && map.TryGetValue(value, out object mapped)) return mapped;
			return value;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Driver.scene)
				if (go && !go.isPrefab)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && c) found.Add(c);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
