// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI), a renderer that is not rebuilt: each frame's
// calls are recorded as lines for the host's `show`, and a text field takes what the host typed.
using System.Collections.Generic;

namespace UnityEngine
{
  public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

  public class RectOffset
  {
    public int left, right, top, bottom;
    public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
  }

  public class GUIStyleState
  {
    public Color textColor;
  }

  public class GUIStyle
  {
    public Font font;
    public int fontSize;
    public TextAnchor alignment;
    public RectOffset padding;
    public GUIStyleState normal = new GUIStyleState();
  }

  public class GUISkin
  {
    public GUIStyle label = new GUIStyle(), textField = new GUIStyle();
  }

  public static class GUI
  {
    public static GUISkin skin = new GUISkin();
    public static int depth;
    public static Color contentColor;
    /// <summary>The drawing of the last frame, a line a call.</summary>
    public static readonly List<string> drawn = new List<string>();
    /// <summary>What the host typed, for the next text field drawn.</summary>
    public static string typed = "";

    public static void DrawTexture(Rect position, Texture2D image) => drawn.Add("texture " + image?.name + " " + position);
    public static void Label(Rect position, string text) => drawn.Add("label \"" + text + "\" " + position);

    public static string TextField(Rect position, string text, int maxLength)
    {
      text += typed;
      typed = "";
      if (text.Length > maxLength) text = text.Substring(0, maxLength);
      drawn.Add("textfield \"" + text + "\" " + position);
      return text;
    }
  }
}
