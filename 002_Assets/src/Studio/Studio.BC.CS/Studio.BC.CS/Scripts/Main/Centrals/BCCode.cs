using UnityEngine;

namespace Studio.BC
{
    public partial class BCCode : MonoBehaviour
    {
    }
}
