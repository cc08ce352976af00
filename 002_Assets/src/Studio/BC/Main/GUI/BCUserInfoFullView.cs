/*
 * Switches the profile popup between its two tab panels.
 */
using UnityEngine;

namespace Studio.BC
{
    /// <summary>The profile popup: the player's info tab (BCUserInfoView) and the quest tab (BCLifeQuestView).</summary>
    public class BCUserInfoFullView : BaseView
    {
        public BCUserInfoView UserInfo;
        public BCLifeQuestView Quest;

        /// <summary>
        /// Shows only the panel matching feature; any other EnumFeature value hides both panels.
        /// </summary>
        public void OpenFeature(EnumFeature feature)
        {
            UserInfo.gameObject.SetActive(feature == EnumFeature.UserInfo);
            Quest.gameObject.SetActive(feature == EnumFeature.UserInfoQuest);
        }

        public void OnClickUserInfoTab()
        {
            OpenFeature(EnumFeature.UserInfo);
        }

        public void OnClickQuestTab()
        {
            OpenFeature(EnumFeature.UserInfoQuest);
        }
    }
}
