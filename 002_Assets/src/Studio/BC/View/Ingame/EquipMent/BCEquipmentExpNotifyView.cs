/*
 * Notice panel for a gun or wing equipment item, optionally offering to buy it. Init looks up the
 * item by id and type, caches its cost and currency, and sizes the panel to show or hide the buy
 * group. The buy button checks the player's balance against the cached price. It then sends the
 * purchase and, in the callback, sets the item's stored value to 0 in the local model. Closing
 * without buying reports the id and type through OnResetDefaultEquiment.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Studio.BC
{
    public class BCEquipmentExpNotifyView : BaseView
    {
        public Text ItemNameText;
        public Text CostText;
        public ImageUIHelper UnitImageUiHelper;
        public BCItemView ItemView;
        public Text2 DescText2;

        public RectTransform Rect;

        public GameObject BuyGroupGo;

        /// <summary>
        /// Invoked with the id and the type as an int, but only from OnCloseButtonClick. A
        /// completed purchase closes the panel without calling it.
        /// </summary>
        public Action<int, int> OnResetDefaultEquiment;

        public int Id;
        public EQUIPMENT_TYPE Type;

        /// <summary>
        /// Set in Init and read by OnBuyButtonClick. For a type other than GUN or WING, they keep
        /// their default values.
        /// </summary>
        private long _cost;
        private EnumChargeUnit _currency;

        public void Init(int id, EQUIPMENT_TYPE type, bool canBuy)
        {
            Id = id;
            Type = type;

            DescText2.SetLocalize(canBuy ? "ID_GUI_EQUIMENT_NOTIFY_DESC" : "ID_GUI_EQUIMENT_NOTIFY_DESC_NOTBUY");
            // The width is fixed at 600. The height is 450 when the buy group is shown and 300
            // when it is hidden.
            Rect.sizeDelta = new Vector2(600, canBuy ? 450 : 300);
            BuyGroupGo.SetActive(canBuy);

            switch (type)
            {
                case EQUIPMENT_TYPE.GUN:

                    GunKindInfo gunInfo = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(id);
                    ItemNameText.text = LanguageManager.api.GetKey(gunInfo.Name);

                    _cost = gunInfo.Cost;
                    // The config currency number is cast to EnumChargeUnit. That enum is used for
                    // the balance lookup and as the message-key suffix.
                    _currency = (EnumChargeUnit)gunInfo.Currency;

                    CostText.text = Utils.ToMoneyFormat(_cost);
                  
                    UnitImageUiHelper.SetSprite("h_icon_" + gunInfo.Currency, true);
                 
                    ItemView.Item.Type = EnumDynamicImageType.Gun;
                    ItemView.SetData(gunInfo.Asset);

                    break;
                case EQUIPMENT_TYPE.WING:

                    WingKindInfo wingInfo = BCCache.Api.DataConfig.Skins.GetWingBaseOnWingID(id);

                    _cost = wingInfo.Cost;
                    _currency = (EnumChargeUnit)wingInfo.Currency;

                    ItemNameText.text = LanguageManager.api.GetKey(wingInfo.Name);
                    CostText.text = Utils.ToMoneyFormat(wingInfo.Cost);
                    UnitImageUiHelper.SetSprite("h_icon_" + wingInfo.Currency, true);
                   
                    ItemView.Item.Type = EnumDynamicImageType.Wing;
                    ItemView.SetData(wingInfo.Asset2d);
                 
                    break;
            }
        }

        public void OnCloseButtonClick()
        {
            if (OnResetDefaultEquiment != null)
            {
                OnResetDefaultEquiment(Id, (int)Type);
            }

            Close(true, false);
        }

        public void OnBuyButtonClick()
        {
            // Compares the player's balance in the cached currency with the cached cost. A balance
            // exactly equal to the cost counts as enough.
            bool enough = BCModel.Api.Player.InfoBase.GetCurencyFromType(_currency) >= _cost;

            if (!enough)
            {
                // The message key ends with the enum member's name, so each currency needs its own
                // localized key.
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_MESSAGE_BUY_ITEM_NOT_ENOUGH_" + _currency));
                return;
            }

            switch (Type)
            {
                case EQUIPMENT_TYPE.GUN:
                    BCViewHelper.Api.ShowLoading();
                    BCGameService.Api.BuyGun(Id, (data) =>
                    {
                        // The response is not inspected. The local model gets exp_value 0 for this
                        // id and type, then loading is hidden and the panel closes.
                        BCModel.Api.Player.InfoBase.UpdateExpValueEquiment(new Dictionary<string, object>() { { "id", Id }, { "type", (int)Type }, { "exp_value", (int)0 } });

                        BCViewHelper.Api.HideLoading();

                        Close(true, false);
                    });
                    break;
                case EQUIPMENT_TYPE.WING:
                    BCViewHelper.Api.ShowLoading();
                    BCGameService.Api.BuyWing(Id, (data) =>
                    {
                        // Same local update as the gun branch, with the wing's id and type.
                        BCModel.Api.Player.InfoBase.UpdateExpValueEquiment(new Dictionary<string, object>() { { "id", Id }, { "type", (int)Type }, { "exp_value", (int)0 } });

                        BCViewHelper.Api.HideLoading();

                        Close(true, false);
                    });
                    break;
            }
        }
    }
}
