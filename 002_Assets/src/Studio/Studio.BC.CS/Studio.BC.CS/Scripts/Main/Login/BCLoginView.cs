/*
 * Drives the login screen, which can log in three ways: a name and password, the device
 * (QuickPlay) or Facebook. It also opens the sign-up and forgot-password popups. OnEnable shows
 * the optional buttons that BCConfig allows. Start then calls AutoLogin once, which reads the
 * saved "login" record from ObscuredPrefs and picks the same login path the record names. The
 * register popup calls back into OnRegistered, which puts the new account's credentials in the
 * fields so the player only has to press Login.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCLoginView : BaseView
    {
        public Text TitleText;
        public InputField UserName;
        public InputField Password;
        public Button LoginButton;
        public Button QuickPlayButton;
        public Button FacebookButton;
        public Button SignUpButton;
        public Button ForgotPasswordButton;

        /// <summary>
        /// These names are passed to Popup.Show to open the sign-up and forgot-password popups.
        /// </summary>
        private const string RegisterViewName = "Register";
        private const string ForgotPasswordViewName = "ForgotPassword";

        /// <summary>
        /// This runs on every enable, not just the first one, so the three optional buttons follow
        /// the BCConfig values current at that time.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            QuickPlayButton.gameObject.SetActive(BCConfig.Api.IsShowQuickPlay);
            FacebookButton.gameObject.SetActive(BCConfig.Api.IsShowLoginFacebook);
            SignUpButton.gameObject.SetActive(BCConfig.Api.IsShowSignUp);
        }

        /// <summary>
        /// Unity calls Start once in the component's life, after the first OnEnable, so an
        /// automatic login is tried at most once per instance.
        /// </summary>
        private void Start()
        {
            AutoLogin();
        }

        public void OnClickLogin()
        {
            // The user name is trimmed. The password is used exactly as typed, so spaces count as
            // part of it.
            string userName = UserName.text == null ? string.Empty : UserName.text.Trim();
            string password = Password.text;
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_LOGIN_EMPTY_FIELDS"));
                return;
            }

            // EnumUserType.Normal marks this as a name-and-password login.
            BCGameService.Api.LoginServer(userName, password, EnumUserType.Normal);
        }

        public void OnClickQuickPlay()
        {
            BCGameService.Api.LoginDevice();
        }

        public void OnClickFacebook()
        {
            BCGameService.Api.LoginFacebook();
        }

        public void OnClickSignUp()
        {
            BCViewHelper.Api.Popup.Show(RegisterViewName, (GameObject go) =>
            {
                // OnRegistered is passed to the register popup so it can hand back the new name
                // and password.
                go.GetComponent<BCRegisterView>().Init(OnRegistered);
            });
        }

        public void OnClickForgotPassword()
        {
            BCViewHelper.Api.Popup.Show(ForgotPasswordViewName, (GameObject go) =>
            {
                // The raw field text is passed on. Init in the popup handles null and trims the
                // name.
                go.GetComponent<BCForgotPasswordView>().Init(UserName.text);
            });
        }

        // A new account: its name and password go in the fields, ready to log in.
        private void OnRegistered(string userName, string password)
        {
            UserName.text = userName;
            Password.text = password;
        }

        // Logs in with the record BCGameController.SaveLogin wrote after the last login (Logout and a refused login clear it).
        private void AutoLogin()
        {
            // If the config turns auto login off, or no record was saved, nothing happens and the
            // screen waits for the player.
            if (!BCConfig.Api.IsAutoLogin || !ObscuredPrefs.HasKey("login"))
            {
                return;
            }

            Dictionary<string, object> loginInfo = Utils.JsonToDictionary(ObscuredPrefs.GetString("login"));
            // JsonToDictionary returns null for empty text, and also when the stored JSON is not
            // an object.
            if (loginInfo == null)
            {
                return;
            }

            // Get returns 0 when login_type is missing. If the value matches none of the three
            // cases below, the switch starts no login.
            EnumUserType loginType = (EnumUserType)Utils.Get<int>(loginInfo, "login_type");
            DebugX.Log("Auto login: " + loginType);
            switch (loginType)
            {
                case EnumUserType.Normal:
                    {
                        string userName = Utils.Get<string>(loginInfo, "login_name");
                        string password = Utils.Get<string>(loginInfo, "login_pass");
                        // If the record has no name or no password, no login is started and the
                        // fields stay as they are.
                        if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
                        {
                            return;
                        }

                        // The saved credentials go into the fields as well as into the request, so
                        // the screen shows the account being logged in.
                        UserName.text = userName;
                        Password.text = password;
                        BCGameService.Api.LoginServer(userName, password, EnumUserType.Normal);
                    }
                    break;
                case EnumUserType.Trial:
                    BCGameService.Api.LoginDevice();
                    break;
                case EnumUserType.Facebook:
                    {
                        // LoginFacebook(token) keeps the token but not the login type and expiry: set them so the next SaveLogin keeps a Facebook record.
                        DateTime expiration;
                        string token = SavedFacebookToken(out expiration);
                        if (!string.IsNullOrEmpty(token))
                        {
                            BCModel.Api.AccountInfo.UserLoginType = EnumUserType.Facebook;
                            BCModel.Api.AccountInfo.FBTokenExpiredTime = expiration;
                        }

                        BCGameService.Api.LoginFacebook(token);
                    }
                    break;
            }
        }

        // The Facebook token SaveLogin kept, while it has not expired; empty otherwise (then LoginFacebook asks Facebook again).
        private string SavedFacebookToken(out DateTime expiration)
        {
            // Every return path must assign the out value. MinValue stays in place when no usable
            // token is found, and the caller reads the expiry only when the token is not empty.
            expiration = DateTime.MinValue;
            // A null dictionary means there is no readable Facebook record, so an empty token is
            // returned.
            Dictionary<string, object> facebookInfo = Utils.JsonToDictionary(ObscuredPrefs.GetString("facebook"));
            if (facebookInfo == null)
            {
                return string.Empty;
            }

            string token = Utils.Get<string>(facebookInfo, "fbToken");
            // The checks short-circuit in order. With an empty token the expiry is never parsed. A
            // failed parse leaves the expiry at MinValue. An expiry equal to DateTime.Now already
            // counts as expired, so the check needs an expiry strictly in the future.
            if (string.IsNullOrEmpty(token) || !DateTime.TryParse(Utils.Get<string>(facebookInfo, "fbTokenExpiration"), out expiration) || expiration <= DateTime.Now)
            {
                return string.Empty;
            }

            return token;
        }
    }
}
