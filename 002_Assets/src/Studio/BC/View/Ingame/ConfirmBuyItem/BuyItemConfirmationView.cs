/*
 * Confirmation popup for buying a gun or wing skin. One of two init methods fills the shared
 * image, name, description and price widgets, and wires the purchase button to the handler for
 * that item kind. Clicking purchase hides the popup first, then sends the buy request. The result,
 * error or success, goes to the ChangeSkinIngameView passed in at init. Close only hides the popup
 * registered under "BuySkinItemConfirm".
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Studio.BC
{
    public class BuyItemConfirmationView : MonoBehaviour
    {
        public Button CloseButton;
        public BCDynamicImage ItemImage;
        public ImageUIHelper GradeImage;
        public Text ItemName;
        public Text DescriptionText;
        public Text PurchaseValue;
        public ImageUIHelper PurchaseCurrency;
        public Button PurchaseButton;

        /// <summary>
        /// Each init sets only one of these two fields. The purchase handler that init wires reads
        /// the matching field, so the other may be stale or null.
        /// </summary>
        public GunKindInfo GunInfo;
        public WingKindInfo WingInfo;

        ChangeSkinIngameView _skinItemView;

        public void InitPurchaseGunConfirm(GunKindInfo gunInfo, ChangeSkinIngameView skinItemView)
        {
            GunInfo = gunInfo;
            _skinItemView = skinItemView;

            BCUtils.AddClickListener(CloseButton, GetType().Name, OnCloseButtonClick);

            ItemImage.Type = EnumDynamicImageType.Gun;
            ItemImage.SetImage(gunInfo.Asset);

            GradeImage.gameObject.SetActive(true);
            // The sprite name comes from the lower-cased grade. For example, a grade "Rare" gives
            // "skin_rare".
            GradeImage.SetSprite("skin_" + gunInfo.Grade.ToLower());
      
            ItemName.text = LanguageManager.api.GetKey(gunInfo.Name);
            DescriptionText.text = LanguageManager.api.GetKey(GunInfo.Description, GunInfo.ParamList);

            PurchaseValue.text = Utils.ToMoneyFormat(gunInfo.Cost);
            // The currency icon name is "h_icon_" followed by the item's currency value.
            PurchaseCurrency.SetSprite("h_icon_" + gunInfo.Currency);

            BCUtils.AddClickListener(PurchaseButton, GetType().Name, OnPurchaseButtonClick_Gun);
        }

        public void InitPurchaseWingConfirm(WingKindInfo wingInfo, ChangeSkinIngameView skinItemView)
        {
            WingInfo = wingInfo;
            _skinItemView = skinItemView;

            BCUtils.AddClickListener(CloseButton, GetType().Name, OnCloseButtonClick);

            ItemImage.Type = EnumDynamicImageType.Wing;
            ItemImage.SetImage(WingInfo.Asset2d);

            // Wings have no grade here, so the grade image is hidden. This also clears a grade
            // left over from an earlier gun init.
            GradeImage.gameObject.SetActive(false);
            
            ItemName.text = LanguageManager.api.GetKey(WingInfo.Name);
            DescriptionText.text = LanguageManager.api.GetKey(WingInfo.Description, WingInfo.ParamList);

            PurchaseValue.text = Utils.ToMoneyFormat(wingInfo.Cost);
            PurchaseCurrency.SetSprite("h_icon_" + wingInfo.Currency);

            BCUtils.AddClickListener(PurchaseButton, GetType().Name, OnPurchaseButtonClick_Wing);
        }

        private void OnCloseButtonClick()
        {
            BCViewHelper.Api.PopupNotify.Hide("BuySkinItemConfirm");
        }


        public void OnPurchaseButtonClick_Gun()
        {
            // The popup is hidden before the request, so it is gone whatever the server answers.
            OnCloseButtonClick();

            BCGameService.Api.BuyGun(GunInfo.ID, (dataResponse) =>
            {
                int errCode = Utils.Get<int>(dataResponse, "ec");
                // A positive "ec" code in the response counts as failure and is passed on with the
                // whole response. Any other value counts as success.
                if (errCode > 0)
                {
                    _skinItemView.ShowErrorMessage(dataResponse);
                }
                else
                {
                   _skinItemView.BuySkinSuccess();
                }
            });
        }

        public void OnPurchaseButtonClick_Wing()
        {
            OnCloseButtonClick();

            BCGameService.Api.BuyWing(WingInfo.ID, (dataResponse) =>
            {
                int errCode = Utils.Get<int>(dataResponse, "ec");
                // Same error rule as the gun purchase: a positive "ec" means failure.
                if (errCode > 0)
                {
                    _skinItemView.ShowErrorMessage(dataResponse);
                }
                else
                {
                   _skinItemView.BuySkinSuccess();
                }
            });
        }
    }
}
