/*
 * Wraps the Facebook SDK in a lazy singleton. Init starts the SDK unless it is already up. Login
 * starts the SDK first when needed, then asks for read permissions and hands the result to the
 * caller as a token string and its expiry time.
 */
using System;
using Facebook.Unity;

namespace Studio.BC
{
    public class BCFacebook
    {
        private static BCFacebook _api;
        public static BCFacebook Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new BCFacebook();
                }

                return _api;
            }
        }

        public void Init()
        {
            if (!FB.IsInitialized)
            {
                FB.Init();
            }
        }

        // Calls back with the access token and its expiry; an empty token when the login failed or was cancelled.
        public void Login(Action<string, DateTime> onCompleteAction, string[] permissions)
        {
            if (!FB.IsInitialized)
            {
                // Login waits for initialisation and then continues in Init's callback.
                FB.Init(() => LogInWithReadPermissions(onCompleteAction, permissions));
                return;
            }

            LogInWithReadPermissions(onCompleteAction, permissions);
        }

        private void LogInWithReadPermissions(Action<string, DateTime> onCompleteAction, string[] permissions)
        {
            FB.LogInWithReadPermissions(permissions, (ILoginResult result) =>
            {
                string token = string.Empty;
                DateTime expired = DateTime.MinValue;
                // A missing result, a cancel, an error or a missing token all leave the defaults,
                // so the callback then gets an empty token and DateTime.MinValue.
                if (result == null || result.Cancelled || !string.IsNullOrEmpty(result.Error) || result.AccessToken == null)
                {
                    DebugX.Log("Facebook login failed: " + (result == null ? "no result" : (result.Cancelled ? "cancelled" : result.Error)));
                }
                else
                {
                    token = result.AccessToken.TokenString;
                    expired = result.AccessToken.ExpirationTime;
                }

                // The callback is optional.
                if (onCompleteAction != null)
                {
                    onCompleteAction(token, expired);
                }
            });
        }
    }
}
