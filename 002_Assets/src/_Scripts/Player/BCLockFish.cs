/*
 * A MonoBehaviour type with no members of its own.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BCLockFish : MonoBehaviour
    {
    }
}
