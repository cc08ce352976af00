// Stand-in for DOTween (DG.Tweening): the first commit only imports the namespace and calls nothing of it.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
