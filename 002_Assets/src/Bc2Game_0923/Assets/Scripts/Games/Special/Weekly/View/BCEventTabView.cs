using UnityEngine;

namespace Studio.BC
{
    public partial class BCEventTabView : MonoBehaviour
    {
        public GameObject NotifyGo;
    }
}
