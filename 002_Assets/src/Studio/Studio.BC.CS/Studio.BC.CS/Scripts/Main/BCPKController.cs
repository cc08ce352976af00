using UnityEngine;

namespace Studio.BC
{
    /// <summary>The PK event of the lobby (on the BC2D root, as BCViewHelper): PK_EVENT_START sets the event; the lobby's PK button shows while one runs.</summary>
    public class BCPKController : MonoBehaviour
    {
        public static BCPKController Api;

        private const int PKButtonIndex = 20;

        public BCCentralView CentralView { get; set; }
        public int PKID;
        public BCPKData CurrentPKData;

        private void Awake()
        {
            Api = this;
        }

        public void ShowPKButton()
        {
            if (CentralView != null)
            {
                CentralView.ButtonControllers[PKButtonIndex].gameObject.SetActive(CurrentPKData != null);
            }
        }
    }
}
