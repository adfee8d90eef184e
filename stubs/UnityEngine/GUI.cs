// Stand-in for the Unity engine: immediate-mode GUI drawn as a text screen; a click acts on the control under the mouse.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = "";
	}

	public class GUIContent
	{
		public string text;
		public string tooltip;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	/// One drawn item of the last screen: its kind, its text or picture name, and its place in screen pixels (y down).
	public class GuiItem
	{
		public string kind;
		public string text;
		public Rect place;
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0,4:F0} {1,4:F0} {2,4:F0}x{3,-4:F0} {4,-7} {5}", place.x, place.y, place.width, place.height, kind, text);
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static string tooltip = "";
		internal static readonly List<Vector2> groups = new List<Vector2>();
		internal static List<GuiItem> drawn = new List<GuiItem>();

		private static Vector2 Offset { get { return groups.Count == 0 ? Vector2.zero : groups[groups.Count - 1]; } }

		private static Rect ToScreen(Rect r)
		{
			Vector2 o = Offset;
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(o.x + r.x, o.y + r.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(o.x + r.x + r.width, o.y + r.y + r.height, 0));
			return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
		}

		private static Rect Draw(string kind, Rect r, string text, string tip)
		{
			Rect place = ToScreen(r);
			drawn.Add(new GuiItem { kind = kind, text = text ?? "", place = place });
			if (!string.IsNullOrEmpty(tip) && place.Contains(Driver.mouse)) tooltip = tip;
			return place;
		}

		private static bool Clicked(Rect place)
		{
			if (!Driver.clicking || !place.Contains(Driver.mouse)) return false;
			Driver.clicking = false;
			return true;
		}

		public static void Label(Rect position, string text) { Draw("label", position, text, null); }
		/// <summary>
		/// The style is ignored, so every label looks the same; Unity draws with the given style.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Draw("label", position, text, null); }
		public static void Label(Rect position, GUIContent content) { Draw("label", position, content.text, content.tooltip); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Draw("label", position, content.text, content.tooltip); }

		public static void DrawTexture(Rect position, Texture image) { Draw("texture", position, image ? image.name : "(none)", null); }

		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Draw("button", position, text, null)); }

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			return Clicked(Draw("toggle", position, (value ? "[x] " : "[ ] ") + text, null)) ? !value : value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Rect place = Draw("slider", position, value.ToString("F2", CultureInfo.InvariantCulture), null);
			if (!Clicked(place)) return value;
			// A click jumps straight to the value under the mouse, and there is no dragging, which
			// Unity's slider also supports.
			return Mathf.Lerp(leftValue, rightValue, (Driver.mouse.x - place.x) / place.width);
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
		{
			Rect place = Draw("slider", position, value.ToString("F2", CultureInfo.InvariantCulture), null);
			if (!Clicked(place)) return value;
			return Mathf.Lerp(topValue, bottomValue, (Driver.mouse.y - place.y) / place.height);
		}

		/// <summary>
		/// Group contents are only offset here, not clipped to the group's rectangle as in Unity.
		/// </summary>
		public static void BeginGroup(Rect position) { groups.Add(Offset + new Vector2(position.x, position.y)); }
		public static void BeginGroup(Rect position, string text) { BeginGroup(position); }
		public static void EndGroup() { groups.RemoveAt(groups.Count - 1); }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			Draw("window", clientRect, text, null);
			BeginGroup(clientRect);
			// The window function runs at once here; Unity runs window functions after the rest of
			// the GUI code.
			try { func(id); }
			finally { EndGroup(); }
			return clientRect;
		}
	}
}
