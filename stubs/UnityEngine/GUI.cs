// Stand-in for the Unity engine: the immediate-mode GUI, WWW, textures and sprites. Nothing is drawn or
// downloaded: GUI records each control in EngineHost.GuiDrawn, and a texture is a blank placeholder.
namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class GUIStyle
    {
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle textArea = new GUIStyle();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
            EngineHost.GuiDrawn.Add(new System.Collections.Generic.KeyValuePair<Rect, string>(position, text));
        }

        public static string TextArea(Rect position, string text, GUIStyle style)
        {
            EngineHost.GuiDrawn.Add(new System.Collections.Generic.KeyValuePair<Rect, string>(position, text));
            // Hands back the text it was given, since nothing here takes typing; Unity returns the
            // text as the user edited it.
            return text;
        }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute
    {
    }

    public class Texture2D : Texture
    {
    }

    public class WWW : System.IDisposable
    {
        public WWW(string url)
        {
        }

        public Texture2D texture
        {
            get { return new Texture2D(); }
        }

        public void Dispose()
        {
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, unlike Unity's read-only Screen.width.
        /// </summary>
        public static int width { get; set; } = 1280;
    }
}
