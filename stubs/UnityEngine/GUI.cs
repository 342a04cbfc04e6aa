// Stand-in for UnityEngine's GUI, GUIStyle and TextAnchor: plain (draws nothing), for running the game's scripts without Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public static class GUI
    {
        internal static MonoBehaviour Current;

        // [host API] the last label each behaviour drew in this frame's OnGUI.
        public static readonly Dictionary<MonoBehaviour, string> Labels = new Dictionary<MonoBehaviour, string>();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (Current != null) Labels[Current] = text;
        }
    }
}
