/*
 * One event tab's localized title and its gift notification marker.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BCEventTabView : MonoBehaviour
    {
        public Text2 Title;
        public GameObject NotifyGo;
    }
}
