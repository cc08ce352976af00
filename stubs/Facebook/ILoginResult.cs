// Stand-in for the Facebook Unity SDK's result interfaces (IResult, ILoginResult): the members BCFacebook reads.
namespace Facebook.Unity
{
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
