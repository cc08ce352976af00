/*
 * Shows one wing in the wing picker: its image, a lock overlay when isActive is false, and a
 * marker when it is the wing in use. The button is named after the wing ID, and clicks only
 * forward the cell through OnClickAction, so the owning list decides what happens.
 */
using System;
using DG.Tweening;
using TTBT.DynamicScroller;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCChangeWingCellView : DynamicScrollerCellView
    {
        public BCDynamicImage WingImage;
        public GameObject SelectedObject;
        public GameObject LockObject;

        public Action<BCChangeWingCellView> OnClickAction;
        public Button UseButton;
        public WingKindInfo WingData;
        
        private int id;
        private bool isFirstClick;
        
        /// <summary>
        /// Set Data
        /// </summary>
        /// <param name="isActive">is Lock Object</param>
        /// <param name="isInUse">Current Active wing</param>
        public void SetData(WingKindInfo data, bool isActive, bool isInUse)
        {
            WingData = data;
            WingImage.Type = EnumDynamicImageType.Wing;
            WingImage.SetImage(WingData.Asset2d, false, null, false);
            // The parameter is inverted here: true hides the lock and false shows it.
            LockObject.SetActive(!isActive);
            SelectedObject.SetActive(isInUse);
            
            UseButton.name = "wing_" + WingData.ID;
            BCUtils.AddClickListener(this.UseButton, "ChangeWingInGame", OnClickMe);
        }

        /// <summary>
        /// Lets the owning list move the selection marker without calling SetData again.
        /// </summary>
        public void ActiveWing(bool enable)
        {
            this.SelectedObject.SetActive(enable);
        }
        
        public void OnClickMe()
        {
            if (OnClickAction != null)
            {
                OnClickAction(this);
            }
        }
    }

}
