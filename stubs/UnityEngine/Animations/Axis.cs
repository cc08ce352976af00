// Stand-in for UnityEngine.Animations: the first commit only imports the namespace and calls nothing of it.
namespace UnityEngine.Animations
{
    public enum Axis
    {
    }
}
