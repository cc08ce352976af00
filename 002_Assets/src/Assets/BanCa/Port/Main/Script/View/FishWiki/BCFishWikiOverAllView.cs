/*
 * Closes the FishWikiView_new notify popup when the close button, wired in Start, is clicked.
 */
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCFishWikiOverAllView : MonoBehaviour
    {
        public Button CloseButton;

        private void Start()
        {
            BCUtils.AddClickListener(CloseButton, "FishWiki New", OnCloseButtonClick);
        }

        public void OnCloseButtonClick()
        {
            BCViewHelper.Api.PopupNotify.Hide("FishWikiView_new");
        }
    }
}
