// Stand-in for UnityEngine.Font: a named font asset; nothing is drawn.
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public sealed class Font : Object
    {
        public Font(string name = null) { this.name = name; }
    }
}
