using UnityEngine;

namespace Studio.BC
{
    public partial class BCLockFish : MonoBehaviour
    {
    }
}
