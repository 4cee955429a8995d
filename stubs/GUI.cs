// Unity engine stand-in: the immediate-mode GUI. Nothing is rendered: each call is recorded so the
// host can show what was drawn, and a button answers true when the host clicked the text it shows.
namespace UnityEngine
{
	public class GUIStyleState { public Color textColor = new Color(0, 0, 0); }

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle(), label = new GUIStyle(), textField = new GUIStyle();
		public GUIStyle[] customStyles = { new GUIStyle() };
	}

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();

		static void Registrar(string tipo, string texto, Rect r, string extra = "")
		{
			Engine.desenhando.Add(string.Format("{0} \"{1}\" {2} alpha {3:0.##}{4}", tipo, texto, r, color.a, extra));
		}

		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Registrar("button", text, position);
			return Engine.clique == text;
		}
		public static void Label(Rect position, string text, GUIStyle style) { Registrar("label", text, position, " color " + style.normal.textColor); }
		public static string TextField(Rect position, string text, GUIStyle style)
		{
			if (Engine.texto != null) { text = Engine.texto; Engine.texto = null; }
			Registrar("field", text, position);
			return text;
		}
		public static void DrawTexture(Rect position, Texture image) { Registrar("texture", image.name, position); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
