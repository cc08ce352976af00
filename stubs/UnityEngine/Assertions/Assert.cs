// Stand-in for UnityEngine.Assertions: the first commit only imports the namespace and calls nothing of it.
namespace UnityEngine.Assertions
{
    /// <summary>
    /// Has no members here, unlike Unity's Assert, which offers IsTrue, AreEqual and others.
    /// </summary>
    public static class Assert
    {
    }
}
