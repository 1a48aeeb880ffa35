// Stand-in for the Unity engine's immediate-mode GUI. Nothing is drawn: each control records its
// text (a picture's texture name) in Engine.Drawn, and a click that the host queued by that text
// makes a Button return true, or a Toggle flip, in the next OnGUI.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class GUI
	{
		internal static readonly List<string> queuedClicks = new List<string>(), clicks = new List<string>();
		public static GUISkin skin = new GUISkin();
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public delegate void WindowFunction(int id);

		internal static void NextFrame()
		{
			clicks.Clear();
			clicks.AddRange(queuedClicks);
			queuedClicks.Clear();
		}

		internal static bool Draw(string text)
		{
			Engine.Drawn.Add(text ?? "");
			return clicks.Remove(text ?? "");
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle();
	}

	public class GUIStyle
	{
		/// <summary>8 units a character of the longest line, 16 a line.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			var lines = content.text.Split('\n');
			return new Vector2(lines.Max(l => l.Length) * 8, lines.Length * 16);
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUILayoutOption { }

	public static class GUILayout
	{
		static readonly GUILayoutOption option = new GUILayoutOption();
		public static GUILayoutOption Width(float width) => option;
		public static GUILayoutOption Height(float height) => option;
		public static GUILayoutOption MaxWidth(float width) => option;
		public static GUILayoutOption MaxHeight(float height) => option;
		public static GUILayoutOption ExpandWidth(bool expand) => option;
		public static GUILayoutOption ExpandHeight(bool expand) => option;

		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }

		public static void Label(Texture image, params GUILayoutOption[] options) => GUI.Draw(image?.name);
		public static void Box(string text, params GUILayoutOption[] options) => GUI.Draw(text);
		public static bool Button(string text, params GUILayoutOption[] options) => GUI.Draw(text);
		public static bool Button(Texture image, params GUILayoutOption[] options) => GUI.Draw(image?.name);
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => GUI.Draw(text) ? !value : value;

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			GUI.Draw(text);
			func(id);
			return screenRect;
		}
	}
}
