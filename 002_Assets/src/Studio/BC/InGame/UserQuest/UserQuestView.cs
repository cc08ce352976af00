/*
 * Runs the user-quest reward popup: one tab per quest group, a board of six reward cards, and a
 * spin-and-pick round. InitRewardView copies the controller's quests, builds the tabs and selects
 * one. SelectTab fills the cards from that quest's drop-rate suite and shows its progress. For a
 * completed quest, OpenCardButtonClick starts the spin, SpinComplete makes the cards clickable,
 * CardButtonClick sends LUCKY_MATCH_SPIN, and CardButtonClickResponse shows the returned item on
 * the picked card. The next open-button press, or closing the view, runs CompleteTakeReward, which
 * installs the controller's NewQuestData and resets the round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.UI;

namespace Studio.BC
{
    public class UserQuestView : BaseView
    {
        public UserQuestController UserQuest;

        [Header("Tabs")]
        public Transform TabGroup;
        public GameObject TabPrefab;
        public Dictionary<int, UserQuestTabView> TabContainer;
        public UserQuestTabView CurrentTab;
        /// <summary>
        /// Card slots taken from BoardObject's children in Awake. Each slot carries a Button, and
        /// its first child holds the BCItemView card.
        /// </summary>
        public GameObject[] _cardContainers;
        private BCItemView[] _cards;

        [Header("Other Elements")]
        public GameObject BoardObject;
        public GameObject FishIconObject;
        public Image ProgressPercentImage;
        public Text ProgressText;
        public Text TotalProgressText;
        public GameObject CardOpenFX;
        public GameObject CardFX;
        public Button OpenButton;
        public Button CloseButton;

        /// <summary>
        /// True from the start of a spin until CompleteTakeReward; while it is set, SelectTab
        /// ignores tab clicks.
        /// </summary>
        private bool isSpinning = false;

        /// <summary>
        /// Set when the spin animation ends and cleared by the first card click, so each spin sends
        /// at most one request.
        /// </summary>
        private bool isOpenCard;
        
        private Dictionary<int, UserQuestData> _dictQuest;
        /// <summary>
        /// Stored from "shop_id" in the response and cleared in CompleteTakeReward.
        /// </summary>
        private int _rewardID;
        /// <summary>
        /// Zero means no reward is pending. A nonzero value turns the open button into a confirm
        /// button and blocks tab switching.
        /// </summary>
        private int _idSuiteDropRate = 0;
        /// <summary>
        /// Zero-based index of the picked card slot; CompleteTakeReward sets it to -1.
        /// </summary>
        private int _selectedCardID;
        private int Suite_Droprate_Offset = 3; //Card Reward Offset
        
        public Dictionary<int, UserQuestData> DictQuest
        {
            get
            {
                if (_dictQuest == null)
                {
                    _dictQuest = new Dictionary<int, UserQuestData>();
                }
                return _dictQuest;
            }
        }
        
        protected override void Awake()
        {
            base.Awake();
            // Sized for six slots, so BoardObject is expected to have six children, each with its
            // card as the first child.
            _cardContainers = new GameObject[6];
            for (int i = 0; i < BoardObject.transform.childCount; i++)
            {
                _cardContainers[i] = BoardObject.transform.GetChild(i).gameObject;
            }

            _cards = new BCItemView[_cardContainers.Length];
            for (int i = 0; i < _cardContainers.Length; i++)
            {
                _cards[i] = _cardContainers[i].transform.GetChild(0).GetComponent<BCItemView>() ;
            }
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
            BCUtils.AddClickListener(CloseButton, GetType().Name, CloseRewardView);
            BCUtils.AddClickListener(OpenButton, GetType().Name, OpenCardButtonClick);
            isSpinning = false;
            isOpenCard = false;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        public void InitRewardView(Dictionary<int, UserQuestData> dictQuest)
        {
            DictQuest.Clear();
            // Looks up keys 1 through Count, so the source must be keyed by consecutive numbers
            // from 1; for example, three quests need keys 1, 2 and 3. Entries are re-keyed by
            // their own GroupID.
            for (int i = 1; i <= dictQuest.Count; i++)
            {
                DictQuest.Add(dictQuest[i].GroupID, dictQuest[i]);
            }

            DestroyAllChild(TabGroup.gameObject);
            TabContainer = new Dictionary<int, UserQuestTabView>();
            CurrentTab = null;
            foreach (var quest in DictQuest.Values)
            {
                var tabObject = Instantiate(TabPrefab, TabGroup);
                tabObject.SetActive(true);
                var tabView = tabObject.GetComponent<UserQuestTabView>();
                tabView.SetTabData(quest);
                tabView.OnClickTab = SelectTab;
                // The first tab is the default, but each completed quest later in the loop
                // replaces it. With groups 1 to 3 where 2 and 3 are complete, tab 3 ends up
                // selected.
                if (CurrentTab == null)
                {
                    CurrentTab = tabView;
                }

                if (tabView.TabData.CurrentQuantity >= tabView.TabData.TargetQuantity)
                {
                    tabView.SetActiveNotify(true);

                    //Always selected complete quest
                    CurrentTab = tabView;
                }
                TabContainer.Add(tabView.TabData.GroupID, tabView);
            }
            SelectTab(CurrentTab);
        }
        
        public void SelectTab(UserQuestTabView selectedQuest)
        {
            // Ignores the call while a reward is pending or a spin is running, so the cards and
            // CurrentTab cannot change in the middle of a round.
            if (_idSuiteDropRate != 0 || isSpinning)
            {
                return;
            }
            BCSound.Api.PlaySound("change");
            BoardObject.GetComponent<Animator>().Play("TempAnim");
            var listItemData = BCCache.Api.DataConfig.GetSuiteDropRateRewards(selectedQuest.TabData.SuiteDropRateID);
            ShowAllCards(listItemData);
            HideAllRankTabs();
            selectedQuest.gameObject.transform.Find("selected").gameObject.SetActive(true);
            // The cast keeps the fill fractional: 4 of 10 gives 0.4.
            ProgressPercentImage.fillAmount = (float)selectedQuest.TabData.CurrentQuantity / selectedQuest.TabData.TargetQuantity;
            ProgressText.text = selectedQuest.TabData.CurrentQuantity + "/" + selectedQuest.TabData.TargetQuantity;
            if(selectedQuest.TabData.CurrentQuantity >= selectedQuest.TabData.TargetQuantity)
            {
                TotalProgressText.text = string.Format(LanguageManager.api.GetKey("ID_GUI_LUCKY_MATCH_COMPLETE_FISH"), selectedQuest.TabData.CurrentQuantity, selectedQuest.TabData.TargetQuantity) 
                    + " " + LanguageManager.api.GetKey("ID_GUI_FISH_NAME_" + selectedQuest.TabData.QuestTargetID);
                // Only a completed quest can start a spin, so the open button is enabled just in
                // this branch.
                OpenButton.interactable = true;
            }
            else
            {
                TotalProgressText.text = string.Format(LanguageManager.api.GetKey("ID_GUI_LUCKY_MATCH_REQUIRE_FISH"), selectedQuest.TabData.TargetQuantity)
                    + " " + LanguageManager.api.GetKey("ID_GUI_FISH_NAME_" + selectedQuest.TabData.QuestTargetID);
                OpenButton.interactable = false;
            }

            // Reloads the fish image only if the icon has no child or its first child's name
            // differs from the target ID as text, such as "105".
            if(FishIconObject.transform.childCount == 0 || (FishIconObject.transform.childCount > 0 && FishIconObject.transform.GetChild(0).name != selectedQuest.TabData.QuestTargetID.ToString()))
            {
                FishIconObject.GetComponent<BCDynamicImage>().Type = EnumDynamicImageType.Fish;
                var url = BCCache.Api.DataConfig.FishWiki[selectedQuest.TabData.QuestTargetID].Asset2D;
                FishIconObject.GetComponent<BCDynamicImage>().SetImage(url, false, null, true);
            }

            if (_idSuiteDropRate > 0){
                ActiveOrDeactiveCardsButton(true);
                HideAllCards();
            }else{
                ActiveOrDeactiveCardsButton(false);
            }
            // Set last because CardButtonClick, CardButtonClickResponse and CompleteTakeReward all
            // read CurrentTab.TabData.
            CurrentTab = selectedQuest;
        }
         
        public void OpenCardButtonClick()
        {
            // Disabled at once, so a second press cannot act before the round's state changes.
            // CardButtonClickResponse and SelectTab enable it again.
            OpenButton.interactable = false;
            // With no pending reward the press starts a spin; otherwise it confirms the reward
            // already shown.
            if (_idSuiteDropRate == 0)
            {
                BCSound.Api.PlaySound("button3");
                isSpinning = true;
                HideAllCards();
                ActiveOrDeactiveCardsButton(false);
                BoardObject.GetComponent<Animator>().SetTrigger("Spin");
                StartCoroutine(SpinSoundEffect());
                // The spin sound plays after 0.3 s, and the cards become clickable after 2 s.
                StartCoroutine(SpinComplete());
            }
            else
            {
                CompleteTakeReward();
            }
        }

        public void CardButtonClickResponse(Dictionary<string, object> rewardData)
        {
            BCSound.Api.PlaySound("wheel_win");

            //Parsing
            _idSuiteDropRate = Utils.Get<int>(rewardData, "idSuiteDropRate", true);
            _rewardID = Utils.Get<int>(rewardData, "shop_id", true); // RewardID
            var quantity = Utils.Get<int>(rewardData, "quantity", true); // Quantity
            var itemGroupType = Utils.Get<int>(rewardData, "itemGroupType", true); // itemGroupType
            // Uses the same suite SelectTab displayed, so the returned idSuiteDropRate is matched
            // by BaseID against the items on the board.
            var listItemData = BCCache.Api.DataConfig.GetSuiteDropRateRewards(CurrentTab.TabData.SuiteDropRateID);

            _cards[_selectedCardID].gameObject.SetActive(true);
            // If no displayed item has the returned ID, the picked card is shown without new data.
            ItemData reward = listItemData.Find(x=>x.BaseID == _idSuiteDropRate);
            if(reward != null)
            {
                _cards[_selectedCardID].SetData(true, reward, true, true, true);
                _cards[_selectedCardID].SetItemQuantity(quantity);
            }

            // Both effects arrive asynchronously and are kept in fields, so CompleteTakeReward can
            // hand them back to the pool.
            BCObjectPool.Api.GetEffectAsync("fx_Card", (go) =>
            {
                CardFX = go;
                CardFX.transform.SetParent(_cardContainers[_selectedCardID].transform, false);
                CardFX.SetActive(true);
            });
            // Relabels the button as confirm. Because _idSuiteDropRate is now nonzero, the next
            // press goes to CompleteTakeReward.
            OpenButton.transform.GetChild(0).GetComponent<Text>().text = LanguageManager.api.GetKey("ID_GUI_CONFIRM");
            OpenButton.name = "ID_GUI_CONFIRM";
            BCUtils.AddClickListener(OpenButton, GetType().Name, OpenCardButtonClick);
            BCObjectPool.Api.GetEffectAsync("fx_Open", (go) =>
            {
                CardOpenFX = go;
                CardOpenFX.transform.SetParent(BoardObject.transform, false);
                CardOpenFX.transform.localPosition = _cardContainers[_selectedCardID].transform.localPosition;
                CardOpenFX.SetActive(true);
            });
            OpenButton.interactable = true;
            StartCoroutine(ShowCardComplete());
        }
 
        private IEnumerator ShowCardComplete()
        {
            yield return new WaitForSeconds(0.1f);
            // After 0.1 s the picked card's image and border are set to full white so the won item
            // shows clearly.
            _cards[_selectedCardID].Item.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            _cards[_selectedCardID].Border.color = new Color(1, 1, 1, 1);
            yield return new WaitForSeconds(0.9f); //Render Time
            // After the remaining 0.9 s, all cards are redrawn so the won item sits in the picked
            // slot and the rest of the suite fills the others.
            if (_idSuiteDropRate > 0)
            {
                var itemData = BCCache.Api.DataConfig.GetSuiteDropRateRewards(CurrentTab.TabData.SuiteDropRateID);

                //Check Winning
                ItemData winning = itemData.Find(x => x.BaseID == _idSuiteDropRate);

                //Deep clone standard list
                List<ItemData> result = BCUtils.DeepClone(itemData);

                //Find winning position
                var winPosition = 0;
                for (int i = 0; i < result.Count; i++)
                {
                    if (result[i].BaseID == winning.BaseID)
                    {
                        winPosition = i;
                        break;
                    }
                }

                //Change position
                var selectedCard = result[_selectedCardID];
                // The winning item is swapped into the picked slot. If the win is at index 4 and
                // slot 1 was picked, slot 1 shows the win and slot 4 shows slot 1's old item. The
                // swap is done on a deep clone, so the config's list keeps its order.
                result[_selectedCardID] = winning;
                result[winPosition] = selectedCard;
                
                ShowAllCards(result);
            }
        }

        private IEnumerator SpinSoundEffect()
        {
            yield return new WaitForSeconds(0.3f);
            BCSound.Api.PlaySound("skill_8_fire");
        }

        private IEnumerator SpinComplete()
        {
            // Waits 2 s for the spin animation, then enables the card buttons and allows one pick.
            yield return new WaitForSeconds(2f);
            ActiveOrDeactiveCardsButton(true);
            isOpenCard = true;
        }

        /// <summary>
        /// Expects UserQuest.NewQuestData to hold the group's next quest, because the tab, both
        /// dictionaries and the final SelectTab all read its GroupID.
        /// </summary>
        public void CompleteTakeReward()
        {
            OpenButton.transform.GetChild(0).GetComponent<Text>().text = LanguageManager.api.GetKey("ID_GUI_LUCKY_MATCH_SPIN");
            OpenButton.name = "ID_GUI_LUCKY_MATCH_SPIN";
            BCUtils.AddClickListener(OpenButton, GetType().Name, OpenCardButtonClick);
            CardOpenFX.SetActive(false);
            BCObjectPool.Api.PushEffect(CardOpenFX.name, CardOpenFX);
            BCObjectPool.Api.PushEffect(CardFX.name, CardFX);

            CurrentTab.SetActiveNotify(false);
            CurrentTab.TabData = UserQuest.NewQuestData;
            // The new quest keeps the same group, so these assignments replace entries under the
            // existing key in both the view and the controller.
            DictQuest[CurrentTab.TabData.GroupID] = CurrentTab.TabData;
            TabContainer[CurrentTab.TabData.GroupID] = CurrentTab;
            UserQuest.DictQuest[CurrentTab.TabData.GroupID] = CurrentTab.TabData;
            BCObjectPool.Api.GetEffectAsync("MatchLuckyReward_ChangeTab", (go) =>
            {
                go.transform.SetParent(TabContainer[CurrentTab.TabData.GroupID].transform, false);
                go.SetActive(true);
                StartCoroutine(BCObjectPool.Api.DelayPushEffect(1.5f, go.name, go));
            });
            
            // Clears the round state; -1 keeps CloseRewardView from confirming the same reward
            // again.
            _rewardID = 0;
            _idSuiteDropRate = 0;
            _selectedCardID = -1;
            isSpinning = false;
            UserQuest.NewQuestData = null;
            // Recomputes the controller's completion effect the same way UserQuestInit does, now
            // that the claimed quest has been replaced.
            UserQuest.QuestCompleteFX.SetActive(false);
            foreach (var item in UserQuest.DictQuest)
            {
                if (item.Value.CurrentQuantity >= item.Value.TargetQuantity)
                {
                    UserQuest.QuestCompleteFX.SetActive(true);
                }
            }
            // Runs after the flags are cleared; otherwise SelectTab's guard would return without
            // redrawing.
            SelectTab(TabContainer[CurrentTab.TabData.GroupID]);
        }

        public void CardButtonClick(int cardID)
        {
            if (isOpenCard)
            {
                isOpenCard = false;
                ActiveOrDeactiveCardsButton(false);
                // Card buttons pass 1-based IDs, so the third card sends 3 and becomes slot 2.
                _selectedCardID = cardID - 1;

                BCBattleService.Api.SendRequest("LUCKY_MATCH_SPIN", 
                    "ID", CurrentTab.TabData.QuestID);
            }
        }

        public void CloseRewardView()
        {
            // Closing with a shown, unconfirmed reward confirms it first, so the quest still
            // advances.
            if(_idSuiteDropRate > 0 && _selectedCardID >= 0)
            {
                CompleteTakeReward();
            }
            Close();
        }

        /// <summary>
        /// Indexes the list by slot position, so it must hold at least as many items as there are
        /// cards.
        /// </summary>
        private void ShowAllCards(List<ItemData> listItemData)
        {
            int i = 0;
            foreach (var item in _cards)
            {
                item.gameObject.SetActive(true);
                item.SetData(true, listItemData[i], true, false, true);
                i++;
            }
        }

        private void HideAllCards()
        {
            foreach (var item in _cards)
            {
                item.gameObject.SetActive(false);
            }
        }

        private void HideAllRankTabs()
        {
            foreach (var item in TabContainer.Values)
            {
                item.transform.Find("selected").gameObject.SetActive(false);
            }
        }

        private void ActiveOrDeactiveCardsButton(bool isActive)
        {
            foreach(var item in _cardContainers)
            {
                // Toggling the Button component's enabled flag turns clicks on or off without
                // hiding the slot.
                item.GetComponent<Button>().enabled = isActive;
            }
        }

        private void DestroyAllChild(GameObject parentGo)
        {
            foreach (Transform child in parentGo.transform)
            {
                if (child.gameObject != parentGo)
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
        }
    }
}
