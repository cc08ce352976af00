using System;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public partial class BCLoginView : BaseView
    {
        public Text TitleText;
        public InputField UserName;
        public InputField Password;
        public Button LoginButton;
        public Button QuickPlayButton;
        public Button FacebookButton;
        public Button SignUpButton;
        public Button ForgotPasswordButton;

        protected override void OnEnable()
        {
            base.OnEnable();
            QuickPlayButton.gameObject.SetActive(BCConfig.Api.IsShowQuickPlay);
            FacebookButton.gameObject.SetActive(BCConfig.Api.IsShowLoginFacebook);
            SignUpButton.gameObject.SetActive(BCConfig.Api.IsShowSignUp);
        }

        public void OnClickLogin()
        {
            throw new NotImplementedException();
        }

        public void OnClickQuickPlay()
        {
            throw new NotImplementedException();
        }

        public void OnClickFacebook()
        {
            throw new NotImplementedException();
        }

        public void OnClickSignUp()
        {
            throw new NotImplementedException();
        }

        public void OnClickForgotPassword()
        {
            throw new NotImplementedException();
        }
    }
}
