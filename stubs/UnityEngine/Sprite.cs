// Stand-in for UnityEngine.Sprite: a rectangle of a texture, named after it; nothing is drawn.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, name = texture != null ? texture.name : null };
        }
    }
}
