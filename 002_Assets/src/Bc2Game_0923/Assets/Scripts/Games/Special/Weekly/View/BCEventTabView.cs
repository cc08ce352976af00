using UnityEngine;

namespace Studio.BC
{
    public partial class BCEventTabView : MonoBehaviour
    {
        public Text2 Title;
        public GameObject NotifyGo;
    }
}
