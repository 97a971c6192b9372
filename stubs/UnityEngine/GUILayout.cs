// Stand-in for UnityEngine.GUILayout (Unity engine, not rebuilt): immediate-mode GUI calls of the iTween
// sample script; nothing is drawn and no button is ever pressed.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void Label(string text) { }
        public static bool Button(string text) => false;
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }
}
