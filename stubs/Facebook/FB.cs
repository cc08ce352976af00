// Stand-in for the Facebook Unity SDK's FB entry point: Init and read-permission login, no network.
// It signs in one local test user: the user id is kept under Application.persistentDataPath, so the same
// machine is always the same Facebook user, and the access token is derived from that id.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        public const string TokenPrefix = "fbtoken-";
        private const string UserIdFile = "facebook_user_id.txt";
        private static readonly TimeSpan TokenLifetime = TimeSpan.FromDays(60);

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LoginResult result;
            if (!IsInitialized)
            {
                result = new LoginResult(null, "FB.Init() has not been called", false);
            }
            else
            {
                string userId = LocalUserId();
                AccessToken token = new AccessToken(TokenPrefix + userId, userId, DateTime.Now.Add(TokenLifetime), permissions == null ? new List<string>() : new List<string>(permissions));
                AccessToken.CurrentAccessToken = token;
                result = new LoginResult(token, null, false);
            }

            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>A Graph API call; the stand-in answers the one query the game makes, a user's picture, with a blank picture.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            GraphResult result;
            if (!IsInitialized)
            {
                result = new GraphResult(null, "FB.Init() has not been called");
            }
            else if (method != HttpMethod.GET || !query.Contains("/picture"))
            {
                result = new GraphResult(null, "The stand-in answers only picture queries: " + query);
            }
            else
            {
                result = new GraphResult(new Texture2D(50, 50) { name = query }, null);
            }

            if (callback != null)
            {
                callback(result);
            }
        }

        private class GraphResult : IGraphResult
        {
            public GraphResult(Texture2D texture, string error)
            {
                Texture = texture;
                Error = error;
            }

            public Texture2D Texture { get; private set; }
            public string Error { get; private set; }
            public bool Cancelled { get { return false; } }
        }

        // The local test user's id: made once (15 digits, as Facebook ids look) and kept in the player's data folder.
        private static string LocalUserId()
        {
            string path = Path.Combine(Application.persistentDataPath, UserIdFile);
            if (File.Exists(path))
            {
                string saved = File.ReadAllText(path).Trim();
                if (saved.Length > 0)
                {
                    return saved;
                }
            }

            System.Random random = new System.Random();
            string id = "1" + random.Next(10000000, 99999999).ToString() + random.Next(100000, 999999).ToString();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(path, id);
            return id;
        }

        private class LoginResult : ILoginResult
        {
            public LoginResult(AccessToken accessToken, string error, bool cancelled)
            {
                AccessToken = accessToken;
                Error = error;
                Cancelled = cancelled;
            }

            public AccessToken AccessToken { get; private set; }
            public string Error { get; private set; }
            public bool Cancelled { get; private set; }
        }
    }
}
