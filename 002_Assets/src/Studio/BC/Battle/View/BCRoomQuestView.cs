using System;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The table's quest: the fish to catch and how many are caught; the reward of a quest done shows for RewardTime seconds.</summary>
    public class BCRoomQuestView : MonoBehaviour
    {
        public Text ProgressText;
        public Text RewardText;
        public float RewardTime = 3f;

        public void RoomQuestInit(int questId, int questTargetId, int currentQuantity, int maxQuantity, int bossId)
        {
            // A questId of 0 or less means no quest, and the view is hidden.
            gameObject.SetActive(questId > 0);
            // Passing a reward of 0 means the first display never shows a reward.
            RoomQuestUpdate(questId, questTargetId, currentQuantity, maxQuantity, 0);
        }

        public void RoomQuestUpdate(int questId, int questTargetId, int currentQuantity, int maxQuantity, int reward)
        {
            // The fish name comes from the key "ID_GUI_FISH_NAME_" plus the target id, followed by
            // the progress, for example "3/10".
            ProgressText.text = LanguageManager.api.GetKey("ID_GUI_FISH_NAME_" + questTargetId) + " " + currentQuantity + "/" + maxQuantity;
            if (reward > 0)
            {
                RewardText.text = "+" + ((long)reward).ToMoneyFormat();
                RewardText.gameObject.SetActive(true);
                // The reward text hides RewardTime seconds after it was shown.
                LeanTween.delayedCall(RewardTime, () => RewardText.gameObject.SetActive(false));
            }
        }
    }
}
