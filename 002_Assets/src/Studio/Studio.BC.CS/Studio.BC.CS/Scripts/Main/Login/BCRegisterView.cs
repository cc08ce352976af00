/*
 * Runs the account registration popup. Each time it is shown it blanks the fields and requests a
 * captcha: GetCaptcha returns an id and a url, and a coroutine downloads the text at that url into
 * CaptchaText. OnClickRegister checks the required fields and that the two passwords match, then
 * sends everything with the captcha id to BCGameService.Register. A failed answer gets a fresh
 * captcha. A successful one closes the view, passes the user name and password to the callback
 * given to Init, and shows a success message. _captchaId is shared by the load, the download and
 * the register call, so a download that finishes after a newer load is dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCRegisterView : BaseView
    {
        public Text TitleText;
        public InputField UserName;
        public InputField NickName;
        public InputField Password;
        public InputField ConfirmPassword;
        public InputField Phone;
        public InputField Email;
        public Text CaptchaText;
        public InputField Captcha;
        public Button RefreshCaptchaButton;
        public Button RegisterButton;
        public Button CloseButton;

        /// <summary>
        /// Id of the captcha now on screen. It is emptied at each load, set when GetCaptcha answers
        /// and sent with Register.
        /// </summary>
        private string _captchaId = string.Empty;
        /// <summary>
        /// Null until Init is called; the success path checks it before calling.
        /// </summary>
        private Action<string, string> _onRegistered;

        public void Init(Action<string, string> onRegistered)
        {
            _onRegistered = onRegistered;
        }

        /// <summary>
        /// Captcha is not blanked here because LoadCaptcha blanks it along with CaptchaText.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            UserName.text = string.Empty;
            NickName.text = string.Empty;
            Password.text = string.Empty;
            ConfirmPassword.text = string.Empty;
            Phone.text = string.Empty;
            Email.text = string.Empty;
            LoadCaptcha();
        }

        public void OnClickRefreshCaptcha()
        {
            LoadCaptcha();
        }

        public void OnClickRegister()
        {
            // User name, nick name and captcha are trimmed, but the passwords are not, so leading
            // or trailing spaces are part of the password.
            string userName = UserName.text.Trim();
            string nickName = NickName.text.Trim();
            string password = Password.text;
            string confirmPassword = ConfirmPassword.text;
            string captcha = Captcha.text.Trim();
            // Phone and email are optional. A password made only of spaces is not empty, so it
            // passes this check.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(nickName) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(captcha))
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_REGISTER_EMPTY_FIELDS"));
                return;
            }

            if (password != confirmPassword)
            {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_PASSWORD_NOT_MATCH"));
                return;
            }

            // The callback runs when the server answers, which may be after the view has been
            // closed.
            BCGameService.Api.Register(userName, nickName, password, confirmPassword, Phone.text.Trim(), Email.text.Trim(), _captchaId, captcha, (Dictionary<string, object> dataResponse) =>
            {
                int ec = Utils.Get<int>(dataResponse, "ec");
                int code = Utils.Get<int>(dataResponse, "code");
                // Either field being non-zero counts as a failure. For example, ec 0 with code 5
                // still fails.
                if (ec != 0 || code != 0)
                {
                    // Register shows the message of an answer with "ec"; a web error answer carries only "code".
                    if (ec == 0)
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(Utils.Get<string>(dataResponse, "message")));
                    }

                    // A captcha is good for one try.
                    if (isActiveAndEnabled)
                    {
                        LoadCaptcha();
                    }
                    return;
                }

                // On success the callback gets the trimmed user name and the password exactly as
                // typed.
                Close();
                if (_onRegistered != null)
                {
                    _onRegistered(userName, password);
                }

                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_REGISTER_SUCCESS"));
            });
        }

        public void OnClickClose()
        {
            Close();
        }

        // The captcha "image" is the text served at the captcha url.
        private void LoadCaptcha()
        {
            // Emptying the id first means a download still running for the old captcha finds the
            // id changed and discards its text.
            _captchaId = string.Empty;
            CaptchaText.text = string.Empty;
            Captcha.text = string.Empty;
            BCGameService.Api.GetCaptcha((string captchaId, string url) =>
            {
                // A late answer for a closed view is ignored, since StartCoroutine cannot run on
                // an inactive object.
                if (!isActiveAndEnabled)
                {
                    return;
                }

                _captchaId = captchaId;
                StartCoroutine(DownloadCaptcha(CaptchaUrl(url)));
            });
        }

        private IEnumerator DownloadCaptcha(string url)
        {
            // The id is captured before the request. If LoadCaptcha runs again meanwhile, the ids
            // differ and the stale text is not shown.
            string captchaId = _captchaId;
            UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            // A failure is only logged; the captcha box stays empty until the user refreshes.
            if (request.isNetworkError || request.isHttpError)
            {
                DebugX.Log("Captcha download failed: " + url + " " + request.error);
            }
            else if (captchaId == _captchaId)
            {
                CaptchaText.text = request.downloadHandler.text;
            }

            request.Dispose();
        }

        // A relative captcha url is relative to the web service.
        private static string CaptchaUrl(string url)
        {
            // Only http and https absolute urls are kept as they are. A path such as /captcha can
            // parse as an absolute file uri on some platforms. Example: with WebUrl ending
            // "/api/", "captcha" resolves to ".../api/captcha"; without the trailing slash it
            // resolves to ".../captcha".
            Uri absolute;
            if (Uri.TryCreate(url, UriKind.Absolute, out absolute) && (absolute.Scheme == Uri.UriSchemeHttp || absolute.Scheme == Uri.UriSchemeHttps))
            {
                return url;
            }

            return new Uri(new Uri(BCConfig.Api.WebUrl), url).ToString();
        }
    }
}
