// The example of DynamicResource, the game's loader of dynamic 2D resources that nothing in the game starts: initialised against
// the stand-in server's resources, it loads a text and an image and prints them.
using System.IO;

namespace BCPlayer
{
    public static class DynamicResourceExample
    {
        public static void Run(string resourceUrl, string textId, string imageId, TextWriter output)
        {
            DynamicResource.Init(resourceUrl, null, () =>
            {
                DynamicResource.Api.LoadText(textId, text => output.WriteLine(textId + ": " + (text ?? "none")));
                DynamicResource.Api.LoadTexture(imageId, texture => output.WriteLine(imageId + ": " + (texture == null ? "none" : texture.name + " " + texture.width + "x" + texture.height)));
            });
        }
    }
}
