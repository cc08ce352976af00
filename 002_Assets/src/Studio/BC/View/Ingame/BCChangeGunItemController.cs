/*
 * Shows one gun entry in an in-game scroller: its name, avatar, skill icon and remaining time,
 * plus a use button that is locked, usable or disabled. InitChangeGunInfo fills the cell from an
 * InGameGunGroupInfo and sets the starting button state. After that, Update reads the info's
 * decaying ExpValue every frame while a timer is running. When the timer reaches zero, Update
 * locks the cell, marks the shared info inactive and reports the gun ID through
 * OnGunExpValueAction. Clicks go out through OnClickAction, and the owner toggles the button with
 * HideUseButton and ShowUseButton.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TTBT.DynamicScroller;

namespace Studio.BC
{
    public class BCChangeGunItemController : DynamicScrollerCellView
    {
        public Text GunName;
        public GameObject GunAvatar;
        public HorizontalLayoutGroup SkillGroup;
        public Button UseButton;
        public Text UseText;

        public GameObject ExpGo;
        public Text ExpValueText;

        public InGameGunGroupInfo GunInfo;

        public GameObject GunLock;

        /// <summary>
        /// Called without a null check in UseButtonClick, so the owner must set it before the
        /// button can be clicked.
        /// </summary>
        public Action<BCChangeGunItemController> OnClickAction;
        /// <summary>
        /// Receives the GunID once, on the frame the countdown reaches zero.
        /// </summary>
        public Action<int> OnGunExpValueAction;


        bool IsInUse;
        bool IsActive;

        void Start()
        {
        }

        /// <summary>
        /// Gates the countdown in Update. Init sets it, and Update clears it once the remaining
        /// value reads 0, so the lock-down branch runs only once per init.
        /// </summary>
        private bool _hasExp;

        void Update()
        {
            if (GunInfo != null)
            {
                if (_hasExp)
                {
                   

                    // ExpValue is derived from elapsed real time, so it shrinks on its own. For
                    // example, a value set to 90 reads 60 thirty seconds later.
                    _hasExp = GunInfo.ExpValue > 0;
                    ExpValueText.text = Utils.GetTimeFormatString(GunInfo.ExpValue);

                    if (!_hasExp)
                    {
                        ExpGo.SetActive(false);
                        GunLock.SetActive(true);
                        // Writes back to the shared info object, so a later InitChangeGunInfo with
                        // the same info shows the gun locked.
                        GunInfo.IsActive = false;
                        IsActive = false;

                        UseButton.interactable = false;
                     
                        UseButton.transform.GetChild(0).GetComponent<Text>().text = LanguageManager.api.GetKey("ID_GUI_LOCK");

                        if(OnGunExpValueAction != null)
                        {
                            OnGunExpValueAction(GunInfo.GunID);
                        }
                    }
                }
            }
        }

        public void InitChangeGunInfo(InGameGunGroupInfo guninfo)
        {
            GunInfo = guninfo;

            GunName.text = LanguageManager.api.GetKey(GunInfo.Name);

            // Uses the stored, undecayed value. If that time has already run out, the timer still
            // shows at first, and Update locks the cell on its first frame.
            _hasExp = guninfo.GetRealExpValue() > 0;

            ExpGo.SetActive(_hasExp);
            ExpValueText.text = Utils.GetTimeFormatString(guninfo.ExpValue);
            GunAvatar.GetComponent<BCDynamicImage>().Type = EnumDynamicImageType.Gun;
            GunAvatar.GetComponent<BCDynamicImage>().SetImage(guninfo.GunAvatarID, false);
            UseButton.name = "Gun_" + GunInfo.GunID;
            BCUtils.AddClickListener(UseButton, "ChangeGunInGame", UseButtonClick);

            string skillSprite = string.Empty;
            // If SkillID is missing from the skill config, the fixed sprite name below is used
            // instead.
            if (BCCache.Api.DataConfig.SkillInfos.ContainsKey(GunInfo.SkillID))
            {
                SkillItemData skillInfo = BCCache.Api.DataConfig.SkillInfos[GunInfo.SkillID];
                skillSprite = skillInfo.Asset_Skill;
            }
            else
            {
                skillSprite = "Skill_group_1";
            }

            SkillGroup.gameObject.SetActive(true);
            SkillGroup.gameObject.transform.GetChild(0).gameObject.GetComponent<BCDynamicImage>().Type = EnumDynamicImageType.Skill;
            SkillGroup.gameObject.transform.GetChild(0).gameObject.GetComponent<BCDynamicImage>().SetImage(skillSprite, false);

            IsInUse = GunInfo.IsInUse;
            IsActive = GunInfo.IsActive;

            GunLock.SetActive(!IsActive);

            // The button is usable only when the gun is active and not already in use.
            UseButton.interactable = !IsInUse && IsActive;
            
            if (IsActive)
            {
                UseButton.transform.GetChild(0).GetComponent<Text>().text = LanguageManager.api.GetKey("ID_GUI_USE");
            }
            else
            {
                UseButton.transform.GetChild(0).GetComponent<Text>().text = LanguageManager.api.GetKey("ID_GUI_LOCK");
            }
        }

        public void ChangeUseText(string str)
        {
            UseText.text = str;
        }

        public void UseButtonClick()
        {
            OnClickAction(this);
        }

        public void HideUseButton()
        {
            // Marks the gun as in use, which disables the button until ShowUseButton is called.
            IsInUse = true;
            UseButton.interactable = false;
        }

        public void ShowUseButton()
        {
            // A locked (inactive) gun stays non-interactable even when another gun replaces it.
            if (IsActive)
            {
                IsInUse = false;
                UseButton.interactable = true;
            }
        }
    }
}
