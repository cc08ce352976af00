using UnityEngine;

namespace Studio.BC
{
    public partial class RefPrefabManageUI : MonoBehaviour
    {
        public GameObject objectReference;
    }
}
