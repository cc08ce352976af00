using UnityEngine;

namespace Studio.BC
{
    /// <summary>The settings popup: the language choice when the game shows it.</summary>
    public class BCSettingView : BaseView
    {
        public GameObject LanguageButton;

        protected override void OnEnable()
        {
            base.OnEnable();
            LanguageButton.SetActive(BCConfig.Api.IsShowChangeLanguage);
        }

        public void OnClickLanguage()
        {
            BCViewHelper.Api.Popup.Show("ChangeLanguage", go => go.GetComponent<ChangeLanguageController>().SetData(BCConfig.Api.M_LanguageData));
        }
    }
}
