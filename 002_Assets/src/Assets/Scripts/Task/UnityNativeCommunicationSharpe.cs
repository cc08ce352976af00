/*
 * Passes requests from the game to the device; for now this means opening a store page.
 */
using UnityEngine;

namespace Studio.BC
{
    /// <summary>The bridge to the device: opens a store page.</summary>
    public class UnityNativeCommunicationSharpe
    {
        private static UnityNativeCommunicationSharpe _api;
        public static UnityNativeCommunicationSharpe Api
        {
            get
            {
                if (_api == null)
                {
                    _api = new UnityNativeCommunicationSharpe();
                }

                return _api;
            }
        }

        public void ShowStore(string url)
        {
            // Application.OpenURL hands the url to the system, which opens it outside the game.
            Application.OpenURL(url);
        }
    }
}
