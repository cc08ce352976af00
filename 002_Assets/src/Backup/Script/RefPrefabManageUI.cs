/*
 * Component that holds one GameObject reference set on it.
 */
using UnityEngine;

namespace Studio.BC
{
    public class RefPrefabManageUI : MonoBehaviour
    {
        public GameObject objectReference;
    }
}
