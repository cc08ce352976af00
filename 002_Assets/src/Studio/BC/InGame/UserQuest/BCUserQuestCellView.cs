/*
 * Shows one life-quest row: the localized title, the progress bar and counter, a receive button,
 * the quest icon, and a nested scroller listing the quest's reward items. The cell is the delegate
 * of its own reward scroller. SetData refills ListRewardItems from the config's suite common
 * rewards and then reloads, so GetCellCount and GetCellView read that list. A click on the receive
 * button only forwards the cell through OnClickReceiveAction, and the subscriber handles the
 * claim. The reward cell width and the scroller delegate are set in OnEnable, so the row must be
 * enabled before SetData reloads the scroller.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCUserQuestCellView : TTBT.DynamicScroller.DynamicScrollerCellView, TTBT.DynamicScroller.IDynamicScrollerDelegate
    {
        public Text2 txtQuestTitle;
        public Text txtProgressing;
        public Button btnReceive;
        public Text txtReceive;
        public BCItemView itemReward;
        public BCItemView itemQuest;
        public Slider progressBar;

        public Action<BCUserQuestCellView> OnClickReceiveAction;
        
        public LifeQuestItemData Data;
        public TTBT.DynamicScroller.DynamicScroller Scroller;
        /// <summary>
        /// Template for the reward cells. OnEnable hides it and reads its width, and GetCellView
        /// asks the scroller for copies of it.
        /// </summary>
        public BCItemView Prefab;

        private float _cellWidth;
        private int _selectedIndex;
        private List<ItemData> _listRewardItems;
        
        private void Awake()
        {
            // The quest icon is display-only here, so clicks on it are turned off once when the
            // row is created.
            itemQuest.IsAllowClick = false;
        }

        private void OnEnable()
        {
            // Every reward cell gets this same width, so it is read once here and GetCellSize can
            // return it without measuring each cell.
            _cellWidth = Prefab.GetComponent<RectTransform>().rect.size.x;
            // The template stays hidden, so only scroller-made copies are visible; GetCellView
            // activates each copy it returns.
            Prefab.gameObject.SetActive(false);
            Scroller.Delegate = this;
        }

        public void SetData(LifeQuestItemData data)
        {
            Data = data;
            // Each call destroys a "gift_open" child under the receive button if one exists, so
            // the button starts without it.
            var giftObject = btnReceive.transform.Find("gift_open");
            if (giftObject != null)
            {
                Destroy(giftObject.gameObject);
            }
            // Builds the key from the enum name, group and quest IDs: a GIMMICK_BREAK quest in
            // group 2 with ID 5 gives "ID_GUI_QUEST_DESC_GIMMICK_BREAK_2_5". The same string also
            // names the button.
            var title = "ID_GUI_QUEST_DESC_"+ data.Type +"_"+ data.GroupId +"_" + data.QuestId;
            txtQuestTitle.SetLocalize(title);
            // The cast forces float division, so 3 of 10 gives 0.3 instead of the integer result
            // 0.
            progressBar.value = (float) data.Current/ data.Quantity;
            txtProgressing.text = data.Current + "/" + data.Quantity;
            // Claimable only when the goal is met and not yet claimed: 10/10 unclaimed enables it,
            // while 10/10 claimed or 7/10 leaves it disabled.
            btnReceive.interactable = data.Current >= data.Quantity && !data.IsReceived;
            btnReceive.name = "btnReceive_"+title;
            BCUtils.AddClickListener(btnReceive, "User Quest", OnClickReceive);
            if (data.IsReceived)
            {
                txtReceive.text = LanguageManager.api.GetKey("ID_GUI_ALREADY_RECEIVE");
            }
            else
            {
                txtReceive.text = LanguageManager.api.GetKey("ID_GUI_RECEIVE_REWARD");
            }
            // Only these four quest types set the icon's image type. Any other type keeps whatever
            // type the icon already had, which may come from an earlier SetData.
            switch (data.Type)
            {
                case EnumQuestType.GIMMICK_BREAK:
                    itemQuest.ChangeItemImageType(EnumDynamicImageType.Fish);
                    break;
                case EnumQuestType.WEAPON_UPGRADE:
                    itemQuest.ChangeItemImageType(EnumDynamicImageType.Skill);
                    break;
                case EnumQuestType.CONNECT:
                case EnumQuestType.EQUIP:
                    itemQuest.ChangeItemImageType(EnumDynamicImageType.Quest);
                    break;
            }
            itemQuest.SetData(data.Asset);
            
            // Cleared before adding, so the scroller shows only the current quest's rewards and
            // not the previous data's.
            ListRewardItems.Clear();

            ListRewardItems.AddRange(BCCache.Api.DataConfig.GetSuiteCommonRewards(data.SuiteCommonId));
            Scroller.ReloadData();
            Scroller.EnableScrollRect(true);
        }

        private void OnClickReceive()
        {
            if (OnClickReceiveAction != null)
            {
                OnClickReceiveAction(this);
            }
        }
        #region ScrollerDelegate
        /// <summary>
        /// Created on first access, so SetData and the delegate methods can use it without a null
        /// check.
        /// </summary>
        public List<ItemData> ListRewardItems
        {
            get
            {
                if (_listRewardItems == null)
                {
                    _listRewardItems = new List<ItemData>();
                }

                return _listRewardItems;
            }
        }

        public int GetCellCount(TTBT.DynamicScroller.DynamicScroller scroller)
        {
            return ListRewardItems.Count;
        }

        public float GetCellSize(TTBT.DynamicScroller.DynamicScroller scroller, int dataIndex)
        {
            return _cellWidth;
        }

        public TTBT.DynamicScroller.DynamicScrollerCellView GetCellView(TTBT.DynamicScroller.DynamicScroller scroller, int dataIndex)
        {
            var cell = Scroller.GetCellView(Prefab, dataIndex) as BCItemView;
            cell.gameObject.SetActive(true);
            // The copy is activated explicitly because the template it comes from was deactivated
            // in OnEnable.
            cell.SetData(true, ListRewardItems[dataIndex], true, false, true);

            return cell;
        }
        #endregion
    }
}
