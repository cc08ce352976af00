// Stand-in for UnityEngine.Material and Shader: which shader and main texture a renderer would use.
namespace UnityEngine
{
    public sealed class Shader : Object { }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; private set; }
        public Texture mainTexture { get; set; }
    }
}
