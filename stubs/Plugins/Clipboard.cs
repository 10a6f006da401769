// Stand-in for the system clipboard as Unity's IMGUI exposes it (GUIUtility.systemCopyBuffer, TextEditor.Copy).
namespace UnityEngine
{
    public class GUIUtility
    {
        // The stand-in clipboard (at start, the setting CLIPBOARD); the Android clipboard calls read and write it too.
        public static string systemCopyBuffer = System.Environment.GetEnvironmentVariable("CLIPBOARD") ?? string.Empty;
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text) { this.text = text; }
    }

    public class TextEditor
    {
        public GUIContent content = new GUIContent(string.Empty);

        public void SelectAll() { }

        public void Copy() { GUIUtility.systemCopyBuffer = content.text; }
    }
}
