// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): an ad "plays" as a GameObject for Duration seconds, then reports that it was watched.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static float Duration = 3f;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            new GameObject("Advertisement " + placementId).AddComponent<AdPlayer>().Options = showOptions;
        }

        class AdPlayer : MonoBehaviour
        {
            public ShowOptions Options;
            float _played;

            void Update()
            {
                _played += Time.deltaTime;
                if (_played < Duration || !enabled) return;
                enabled = false;
                Destroy(gameObject);
                if (Options.resultCallback != null) Options.resultCallback(ShowResult.Finished);
            }
        }
    }
}
