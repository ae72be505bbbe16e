// Stand-in for the Unity engine's immediate-mode GUI: it draws nothing, records each Box, Label and
// Button of the frame, and a Button is true in the frame the mouse is released inside its rect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
		public GUIStyleState onFocused = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public int fontSize;
	}

	/// <summary>One Box, Label or Button drawn in a frame: its absolute rect, text and background name.</summary>
	public sealed class GuiRecord
	{
		public string kind;
		public Rect rect;
		public string text;
		public string background;
	}

	public static class GUI
	{
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		internal static List<GuiRecord> drawn = new List<GuiRecord>();

		public static int depth;
		public static Matrix4x4 matrix;
		public static GUISkin skin;

		internal static void ResetGroups() { groups.Clear(); }

		static Rect Absolute(Rect r)
		{
			Vector2 o = groups.Count > 0 ? groups.Peek() : Vector2.zero;
			return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
		}

		static Rect Record(string kind, Rect position, string text, GUIStyle style)
		{
			Rect abs = Absolute(position);
			Texture2D bg = style == null ? null : style.normal.background;
			drawn.Add(new GuiRecord { kind = kind, rect = abs, text = text, background = bg == null ? null : bg.name });
			return abs;
		}

		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, style); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect abs = Record("Button", position, text, style);
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && abs.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position, string.Empty, style); }
		public static void BeginGroup(Rect position, string text, GUIStyle style)
		{
			Rect abs = Absolute(position);
			groups.Push(new Vector2(abs.x, abs.y));
		}
		public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
	}
}
