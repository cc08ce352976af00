/*
 * Scroller row for one language. It shows the localized name and a tick from its data, and
 * forwards button clicks to OnClickSelectAction with itself. Select updates the data flag and the
 * tick together.
 */
using UnityEngine;
using TTBT.DynamicScroller;
using UnityEngine.UI;
using System;

namespace Studio.BC
{
    public class ChangeLanguageItem : DynamicScrollerCellView
    {
        public Text2 LanguageName;
        public GameObject TickObject;
        public Button SelectButton;
        public Action<ChangeLanguageItem> OnClickSelectAction;

        public LanguageChangeData Data;

        public void SetData(LanguageChangeData data)
        {
            Data = data;
            LanguageName.SetLocalize(data.LanguageName);
            TickObject.SetActive(data.isSelected);

            BCUtils.AddClickListener(SelectButton, "Language Change", OnClickSelectButton);
        }

        void OnClickSelectButton()
        {
            // Clicks are ignored until the controller assigns the callback.
            if(OnClickSelectAction != null)
                OnClickSelectAction(this); 
        }

        public void Select(bool isSelect)
        {
            Data.isSelected = isSelect;
            TickObject.SetActive(isSelect);
        }
    }
}
