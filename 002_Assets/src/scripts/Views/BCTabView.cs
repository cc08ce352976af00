using System;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>A tab button: a click hands the tab to OnClickAction; Selected shows while it is the chosen tab.</summary>
    public class BCTabView : MonoBehaviour
    {
        public EnumFeature Type;
        public Action<BCTabView> OnClickAction;
        public GameObject Selected;

        private void Awake()
        {
            GetComponent<Button>().AddClickListener("Tab", () => OnClickAction(this));
        }

        public void EnableSelected(bool isSelected)
        {
            Selected.SetActive(isSelected);
        }
    }
}
