// Stand-in for Unity's immediate-mode text editor (UnityEngine.TextEditor) as used for the clipboard, and
// GUIUtility.systemCopyBuffer, the clipboard: a process-wide string here.
namespace UnityEngine
{
    public class TextEditor
    {
        int selectStart, selectEnd;

        public string text { get; set; } = "";

        public void SelectAll()
        {
            selectStart = 0;
            selectEnd = text.Length;
        }

        // Puts the selected part of text on the clipboard (nothing when nothing is selected).
        public void Copy()
        {
            int from = System.Math.Min(selectStart, text.Length), to = System.Math.Min(selectEnd, text.Length);
            if (to > from) GUIUtility.systemCopyBuffer = text.Substring(from, to - from);
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
