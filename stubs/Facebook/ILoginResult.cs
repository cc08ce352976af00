// Stand-in for the Facebook Unity SDK's result interfaces (IResult, ILoginResult, IGraphResult): the members the game reads.
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}
