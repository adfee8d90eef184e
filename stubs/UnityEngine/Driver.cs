// Stand-in for the Unity engine: the player loop and the small driver the host uses (advance frames, feed input, read the screen).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Driver
	{
		public const float Step = 0.02f;
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static bool loading;
		internal static bool quit;
		internal static bool clicking;
		internal static Vector2 mouse = new Vector2(-1, -1);
		private static long itsFrame;
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<Object> pending = new List<Object>();
		private static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// Script exceptions caught since the scene began (each is also written to standard error).
		public static int Exceptions { get; private set; }
		/// What the last OnGUI pass drew.
		public static List<GuiItem> LastScreen { get; private set; } = new List<GuiItem>();
		/// The names of the clips played since the scene began.
		public static readonly List<string> Sounds = new List<string>();
		public static bool HasQuit { get { return quit; } }
		public static GameObject[] Roots { get { return scene.FindAll(go => go && go.transform.parent == null).ToArray(); } }

		/// Drops the old scene (its objects read as destroyed) and begins loading a new one; preferences come from the file.
		public static void NewScene(string prefsPath)
		{
			foreach (GameObject go in scene) { go.isDestroyed = true; foreach (Component c in go.components) c.isDestroyed = true; }
			scene.Clear(); coroutines.Clear(); pending.Clear(); overlaps.Clear(); Sounds.Clear();
			itsFrame = 0; Time.now = 0; quit = false; Exceptions = 0; clicking = false; mouse = new Vector2(-1, -1);
			Input.held.Clear(); Input.down.Clear(); Input.blocked.Clear(); Input.axes.Clear(); Input.typed = "";
			Screen.itsWidth = 800; Screen.itsHeight = 600; Screen.showCursor = true; AudioListener.volume = 1;
			GUI.matrix = Matrix4x4.identity; LastScreen = new List<GuiItem>();
			PlayerPrefs.Load(prefsPath);
			loading = true;
		}

		/// Ends loading: every script in the scene gets Awake.
		public static void EndLoad()
		{
			loading = false;
			foreach (GameObject go in scene.ToArray()) foreach (Component c in go.components.ToArray()) Awake(c);
		}

		/// Takes an object and its children out of the scene: a prefab that nothing finds and that gets no message.
		public static void MakePrefab(GameObject go)
		{
			go.inScene = false;
			scene.Remove(go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		public static void MapAxis(string name, string positiveKey, string negativeKey) { Input.axes[name] = new[] { positiveKey, negativeKey }; }
		public static void MapButton(string name, string key) { Input.axes[name] = new[] { key, null }; }

		public static void Wait(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Step); i > 0 && !quit; i--) Frame();
		}

		public static void Hold(float seconds, params string[] keys)
		{
			foreach (string k in keys) if (Input.held.Add(k)) Input.down.Add(k);
			Wait(Math.Max(seconds, Step));
			foreach (string k in keys) { Input.held.Remove(k); Input.blocked.Remove(k); }
		}

		public static void Press(string key) { Hold(Step, key); }

		public static void Type(string text)
		{
			foreach (char ch in text) { Input.typed = ch.ToString(); Frame(); }
		}

		public static void Hover(float x, float y) { mouse = new Vector2(x, y); Frame(); }

		public static void Click(float x, float y)
		{
			Hover(x, y);
			clicking = true;
			Frame();
		}

		public static void Resize(int width, int height) { Screen.itsWidth = width; Screen.itsHeight = height; Frame(); }

		/// One frame: Start, FixedUpdate, triggers, Update, coroutines, LateUpdate, OnGUI, then the destroyed objects go.
		public static void Frame()
		{
			if (quit) return;
			Time.now = ++itsFrame * (double)Step;
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all)
				if (b.isAwake && !b.isStarted && b.enabled && b)
				{
					b.isStarted = true;
					if (Message(b, "Start", null) is IEnumerator routine) StartCoroutine(b, routine);
				}
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
			// more times a frame to keep a fixed physics rate.
			Each(all, "FixedUpdate");
			CheckTriggers();
			Each(all, "Update");
			RunCoroutines();
			Each(all, "LateUpdate");
			GUI.drawn = new List<GuiItem>();
			// OnGUI is called once per frame for each script, unlike Unity, which calls it once
			// per GUI event (layout, repaint, input), often several times a frame.
			foreach (MonoBehaviour b in all)
				if (b.isStarted && b.enabled && b)
				{
					GUI.matrix = Matrix4x4.identity;
					GUI.tooltip = "";
					GUI.groups.Clear();
					Message(b, "OnGUI", null);
				}
			GUI.groups.Clear();
			LastScreen = GUI.drawn;
			clicking = false;
			DestroyPending();
			Input.down.Clear();
			Input.typed = "";
		}

		private static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray()) foreach (Component c in go.components) if (c is MonoBehaviour b) list.Add(b);
			return list;
		}

		private static void Each(List<MonoBehaviour> all, string name)
		{
			foreach (MonoBehaviour b in all) if (b.isStarted && b.enabled && b) Message(b, name, null);
		}

		internal static MethodInfo FindMessage(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			return messages[(type, name)] = found;
		}

		internal static object Call(MethodInfo m, object target, object value)
		{
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		/// Calls a message on one script if it has it; an exception is reported and the frame goes on.
		private static object Message(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = FindMessage(b.GetType(), name);
			if (m == null) return null;
			try { return Call(m, b, value); }
			catch (Exception e) { Report(e); return null; }
		}

		private static void Report(Exception e)
		{
			Exceptions++;
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		internal static void Awake(Component c)
		{
			if (loading || !(c is MonoBehaviour b) || b.isAwake) return;
			b.isAwake = true;
			Message(b, "Awake", null);
		}

		internal static void Enter(GameObject root)
		{
			var all = new List<GameObject>();
			Collect(root, all);
			foreach (GameObject go in all) { go.inScene = true; scene.Add(go); }
			foreach (GameObject go in all) foreach (Component c in go.components.ToArray()) Awake(c);
		}

		private static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		private static void Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { Report(e); co.done = true; return; }
			object y = co.routine.Current;
			co.waitFor = y as Coroutine;
			co.resumeTime = y is WaitForSeconds w ? Time.now + w.seconds - 1e-6 : Time.now + Step / 2;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!co.owner) { co.done = true; continue; }
				if (co.waitFor != null ? co.waitFor.done : Time.now >= co.resumeTime) Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		/// <summary>
		/// Overlap is tested on bounding boxes and only OnTriggerEnter is sent, when a pair first
		/// overlaps; Unity tests the collider shapes and also sends OnTriggerStay and
		/// OnTriggerExit.
		/// </summary>
		private static void CheckTriggers()
		{
			var all = new List<Collider>(Physics.All());
			Bounds[] bounds = all.ConvertAll(c => c.bounds).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider t = all[i];
				if (!t.isTrigger) continue;
				for (int j = 0; j < all.Count; j++)
				{
					Collider c = all[j];
					if (ReferenceEquals(c.gameObject, t.gameObject) || (c.isTrigger && c.id < t.id) || !bounds[i].Intersects(bounds[j])) continue;
					now.Add((t, c));
					if (overlaps.Contains((t, c))) continue;
					SendTrigger(t.gameObject, c);
					SendTrigger(c.gameObject, t);
				}
			}
			overlaps = now;
		}

		private static void SendTrigger(GameObject go, Collider other)
		{
			if (!go) return;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b && b) Message(b, "OnTriggerEnter", other);
		}

		internal static void MarkDestroy(Object o) { if (!pending.Contains(o)) pending.Add(o); }

		private static void DestroyPending()
		{
			while (pending.Count > 0)
			{
				Object o = pending[0];
				pending.RemoveAt(0);
				if (!o) continue;
				if (o is Component comp)
				{
					if (comp is MonoBehaviour cb && cb.isAwake) Message(cb, "OnDestroy", null);
					comp.isDestroyed = true;
					comp.gameObject.components.Remove(comp);
					continue;
				}
				var all = new List<GameObject>();
				Collect((GameObject)o, all);
				foreach (GameObject go in all)
					foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b && b.isAwake) Message(b, "OnDestroy", null);
				((GameObject)o).transform.SetParentLocal(null);
				foreach (GameObject go in all)
				{
					go.isDestroyed = true;
					foreach (Component c in go.components) c.isDestroyed = true;
					scene.Remove(go);
				}
			}
		}

		internal static void PlaySound(AudioClip clip) { if (clip) Sounds.Add(clip.name); }
	}
}
