/*
 * A popup that shows VIP levels: the player's current and next level, progress toward the next
 * level, and a pager through every configured VIP level with its gun reward and description. Open
 * fills the header from the player model and starts the pager at the first config entry, and Next
 * and Previous step through the same list, wrapping at both ends.
 */
using System;
using System.Collections.Generic;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCVipInfoView : BaseView
    {
        public GameObject iconVip2;
        public Text txtVip1;
        public Text txtVip2;
        public Text2 txtRequired;
        public Slider sliderExp;
        public Text txtExp;

        public Button btnUse;
        public BCDynamicImage GunImage;
        public Text2 txtGunName;
        public Text2 txtGunSkill;
        public Text2 txtGunUnlock;
        public Text2 txtGunBounce;
        public Text2 txtVipN;
        public Text2 txtVipDesc;

        public Button btnNext;
        public Button btnPrevious;

        public Button btnCharge;
        public BCChargeView Charge;

        private List<VipItemData> _items;
        private VipItemData currentVip;

        /// <summary>
        /// A lazily created list that Open refills from the VipInfo config each time, so paging
        /// follows the config's enumeration order.
        /// </summary>
        private List<VipItemData> items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<VipItemData>();
                }

                return _items;
            }
        }

        private void Awake()
        {
            this.sliderExp.interactable = false;
            BCUtils.AddClickListener(this.btnNext, this.GetType().Name, OnClickNext);
            BCUtils.AddClickListener(this.btnPrevious,this.GetType().Name, OnClickPrevious);
            BCUtils.AddClickListener(this.btnCharge,this.GetType().Name, OnClickCharge);
            BCUtils.AddClickListener(this.btnUse,this.GetType().Name, OnClickUse);
        }

        public void Open(int vipExpRequire)
        {
            // A positive requirement shows the VIP exp needed, formatted as a quantity, together
            // with the next level number; zero or less hides the line.
            if (vipExpRequire > 0)
            {
                this.txtRequired.SetTokens(new string[] { Utils.ToQuantityFormat(vipExpRequire, false),
                    (BCModel.Api.Player.InfoBase.VIPLevel + 1).ToString() });
                this.txtRequired.gameObject.SetActive(true);
            }
            else
            {
                this.txtRequired.gameObject.SetActive(false);
            }
            
            this.items.Clear();
            this.items.AddRange(BCCache.Api.DataConfig.VipInfo.Values);

            // Paging always starts at the first config entry, not at the player's level, and an
            // empty VipInfo makes this index throw.
            this.SetData(this.items[0]);
            var vipLevel =  BCModel.Api.Player.InfoBase.VIPLevel;
            var vipNext = this.items.Find(x => x.Level == vipLevel + 1);
            // With no config entry for level + 1, the player is treated as being at the top level,
            // and the next-level label and icon are hidden.
            if (vipNext == null)
            {
                this.txtVip2.gameObject.SetActive(false);
                this.iconVip2.gameObject.SetActive(false);
            }
            else
            {
                this.txtVip2.gameObject.SetActive(true);
                this.iconVip2.gameObject.SetActive(true);
                this.txtVip2.text = (vipLevel + 1).ToString();
            }
            
            this.txtVip1.text = vipLevel.ToString();
            this.txtExp.text = BCModel.Api.Player.InfoBase.VIPExp + "/" +  BCModel.Api.Player.InfoBase.VipLevelTotalExp;
            this.sliderExp.value = (float) (BCModel.Api.Player.InfoBase.VIPExp / BCModel.Api.Player.InfoBase.VipLevelTotalExp);
        }

        private void SetData(VipItemData data)
        {
            currentVip = data;
            // A gun ID of 0 hides the gun image and name, although their text and image are still
            // set.
            this.GunImage.gameObject.SetActive(data.Gun.ID != 0);
            this.txtGunName.gameObject.SetActive(data.Gun.ID != 0);
            this.txtGunName.SetLocalize("ID_ITEM_GUN_NAME_" + data.Gun.ID);
            this.GunImage.SetImage(data.Gun.Asset);

            this.txtVipN.SetLocalize("ID_GUI_VIP_N", new string[] { data.Level.ToString() });
            // LocParams fills the description's tokens and must be non-null.
            this.txtVipDesc.SetLocalize(data.Desc, data.LocParams.ToArray());
        }

        private void OnClickUse()
        {
        }

        private void OnClickCharge()
        {
            BCSound.Api.PlaySound("button3");
            BCGameController.Api.ShowGemView(EnumChargeUnit.Diamond);
        }

        private void OnClickNext()
        {
            // Finds the current entry with Equals and wraps to 0 after the last one; with 10
            // levels, index 9 becomes 0, and a current entry that is not found (-1) also moves to
            // 0.
            int index = items.FindIndex(x => x.Equals(this.currentVip));
            if (index >= items.Count - 1)
            {
                index = 0;
            }
            else
            {
                index++;
            }
            SetData(items[index]);
        }
        
        private void OnClickPrevious()
        {
            // Before the first entry it wraps to the last one; with 10 levels, index 0 becomes 9,
            // and a current entry that is not found (-1) also goes to 9.
            int index = items.FindIndex(x => x.Equals(this.currentVip));
            if (index > 0)
            {
                index--;
            }
            else
            {
                index = items.Count - 1;
            }
            SetData(items[index]);
        }
        
        public void OnClickClose()
        {
            BCViewHelper.Api.PopupNotify.Hide("VipInfoView");
        }

        /// <summary>
        /// The back action closes this popup after the base handling has run.
        /// </summary>
        public override void OnBackFunction()
        {
            base.OnBackFunction();
            this.OnClickClose();
        }
    }
}
