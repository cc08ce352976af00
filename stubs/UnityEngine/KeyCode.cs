// Stand-in for UnityEngine.KeyCode, with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        F2 = 283
    }
}
