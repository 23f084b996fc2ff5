// Stand-in for the Unity engine (immediate-mode GUI): a Button returns true in the frame after a
// click inside its rect when no control drawn before it took the click; every Button, Label and
// DrawTexture of the frame is kept so the host can print what is on the screen.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleToFit }

	public class GUIStyleState { public Texture2D background; }

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		/// <summary>
		/// A new style holding only the name is made, whereas Unity looks the name up in the
		/// current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle { name = name }; }
	}

	public static class GUI
	{
		internal class Drawn
		{
			public string kind, what;
			public Rect rect;
			public override string ToString()
			{
				return string.Format(CultureInfo.InvariantCulture, "{0} {1:0} {2:0} {3:0}x{4:0} {5}", kind, rect.x, rect.y, rect.width, rect.height, what);
			}
		}

		internal static List<Drawn> drawn = new List<Drawn>();
		internal static Vector2? click;
		static Vector2 offset;
		static Rect? clip;

		internal static void BeginFrame() { drawn.Clear(); offset = Vector2.zero; clip = null; }

		static Rect Place(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }

		static string Name(Texture t) { return t == null ? "(none)" : "texture " + t.name; }

		static bool Control(string kind, Rect r, string what)
		{
			r = Place(r);
			drawn.Add(new Drawn { kind = kind, rect = r, what = what });
			if (kind != "button" || click == null || !r.Contains(click.Value)) return false;
			if (clip != null && !clip.Value.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		static string Text(string text, GUIStyle style)
		{
			if (!string.IsNullOrEmpty(text) || style == null || style.normal.background == null) return "\"" + text + "\"";
			return Name(style.normal.background);
		}

		public static bool Button(Rect position, string text) { return Control("button", position, Text(text, null)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Control("button", position, Text(text, style)); }
		public static bool Button(Rect position, Texture image) { return Control("button", position, Name(image)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Control("button", position, Name(image)); }
		public static void Label(Rect position, string text) { Control("label", position, Text(text, null)); }
		public static void DrawTexture(Rect position, Texture image) { Control("texture", position, Name(image)); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { Control("texture", position, Name(image)); }

		// Shifts and clips the controls drawn inside it.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			// viewRect is ignored and no scrollbar is drawn, so the scroll position comes back
			// unchanged, whereas Unity returns it moved by the user's scrolling.
			clip = position;
			offset = new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView() { clip = null; offset = Vector2.zero; }
	}
}
