/*
 * Keeps the player's user quests keyed by group ID and applies server payloads to them.
 * UserQuestInit takes either a full "listQuest" list, which fills DictQuest, or a single quest
 * entry. For a group already stored, an entry with zero progress is held in NewQuestData as the
 * next quest; any other entry updates the stored quest in place. Each call then recomputes the
 * completion effect, refreshes an open UserQuestView, reloads the hidden target icon and raises
 * OnLoadComplete. UserQuestButtonClick opens the popup and links the view back here, and the view
 * later uses that link to swap NewQuestData in after a reward is taken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class UserQuestController : MonoBehaviour
    {
        public Action OnLoadComplete;
        public GameObject TargetIcon;
        public GameObject HiddenTargetIcon;
        public GameObject QuestCompleteFX;
        public UserQuestView UserQuest;
        /// <summary>
        /// The next quest for a group whose reward is pending. UserQuestInit sets it, and
        /// UserQuestView.CompleteTakeReward installs it and sets it back to null.
        /// </summary>
        public UserQuestData NewQuestData;
        public Text TargetText;
        public bool IsQuestComplete;
        public string TargetQuest;

        private Dictionary<int, UserQuestData> _dictQuest;
        
        /// <summary>
        /// Keyed by GroupID and created on first access; UserQuestView reads it and writes into it
        /// when a quest is replaced.
        /// </summary>
        public Dictionary<int, UserQuestData> DictQuest
        {
            get
            {
                if(_dictQuest == null)
                {
                    _dictQuest = new Dictionary<int, UserQuestData>();
                }
                return _dictQuest;
            }
        }
        
        public void UserQuestInit(Dictionary<string, object> userQuestData)
        {

            var listQuest = Utils.Get<List<object>>(userQuestData, "listQuest", true);
            
            //Init
            if (listQuest != null && listQuest.Count > 0)
            {
                // The foreach casts each element to Dictionary<string, object>, so an element of
                // any other type throws InvalidCastException.
                foreach(Dictionary<string, object> questData in listQuest)
                {
                    UserQuestData data = new UserQuestData().Parse(questData);
                    // Uses indexer assignment, so a repeated group ID keeps the last entry instead
                    // of throwing.
                    DictQuest[data.GroupID] = data;
                }
            }
            //New Quest
            else if(DictQuest != null)
            {
                var questID = Utils.Get<int>(userQuestData, "ID", true);
                var groupID = Utils.Get<int>(userQuestData, "group_id", true);
                var currentQuantity = Utils.Get<int>(userQuestData, "current_quantity", true);
                // A single-quest payload for a group that is not stored yet changes nothing.
                var savedQuestData = DictQuest.ContainsKey(groupID) ? DictQuest[groupID] : null;
                // With group 2 stored at 7/10, a payload for group 2 with current 0 becomes
                // NewQuestData, while one with current 8 updates the stored entry to 8/10.
                if (savedQuestData != null && currentQuantity == 0)
                {
                    NewQuestData = new UserQuestData().Parse(userQuestData);
                }
                else if(savedQuestData != null) //update quest
                {
                    savedQuestData.Parse(userQuestData);
                }
            }

            // Reset before the loop, so the effect ends up on only if at least one quest has
            // reached its target.
            QuestCompleteFX.SetActive(false);
            //Enable Quest Complete FX
            foreach (var item in DictQuest)
            {
                if (item.Value.CurrentQuantity >= item.Value.TargetQuantity)
                {
                    QuestCompleteFX.SetActive(true);
                }
            }

            // Skipped while a new quest is pending, so the view's tabs stay as they are until
            // CompleteTakeReward swaps the new quest in.
            if (UserQuest != null && NewQuestData == null)
            {
                UserQuest.InitRewardView(DictQuest);
            }

            ChangeFishIcons();

            if (OnLoadComplete != null)
            {
                OnLoadComplete();
            }
        }

        public void ChangeFishIcons()
        {
            if (DictQuest == null || DictQuest.Count <= 0)
            {
                return;
            }
            HiddenTargetIcon.GetComponent<BCDynamicImage>().Type = EnumDynamicImageType.Fish;
            // Reads the quest stored under key 1, so a non-empty dictionary must contain group 1.
            // That quest's target ID must also exist in FishWiki.
            var url = BCCache.Api.DataConfig.FishWiki[DictQuest[1].QuestTargetID].Asset2D;
            HiddenTargetIcon.GetComponent<BCDynamicImage>().SetImage(url, false, null, true);
        }

        private void DestroyChild(GameObject go)
        {
            foreach (Transform item in go.transform)
            {
                if(item.gameObject != go.gameObject)
                {
                    GameObject.Destroy(item.gameObject);
                }
            }
        }

        public void UserQuestButtonClick()
        {
            BCViewHelper.Api.ShowLoading();
            BCSound.Api.PlaySound("button3");
            // The back-reference is set before InitRewardView, so the view can reach DictQuest and
            // NewQuestData. The loading overlay is hidden only after the tabs are built.
            BCViewHelper.Api.Popup.Show("UserQuestView", (result) => 
            {
                UserQuest = result.GetComponent<UserQuestView>();
                UserQuest.UserQuest = this;
                UserQuest.InitRewardView(DictQuest);
                BCViewHelper.Api.HideLoading();
                return;
            }, true, null, true, true, false);
        }
    }


}
