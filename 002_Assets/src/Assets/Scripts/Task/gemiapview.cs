/*
 * Lists the in-app packages for one currency unit, read from the iap_package config, and buys them
 * through BCGameController. Init rebuilds the buttons and remembers a close callback. Each
 * purchase result shows a success or failure message. Going back closes the popup and then runs
 * the close callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>The top-up popup: the in-app packages of a unit (config iap_package), each bought through the store.</summary>
    public class gemiapview : BaseView
    {
        public Transform List;
        public Button PackagePrefab;

        private Action _onCloseAction;

        public void Init(GameObject go, int unit, Action onCloseAction)
        {
            _onCloseAction = onCloseAction;
            foreach (Transform row in List)
            {
                Destroy(row.gameObject);
            }
            // The iap_package config is stored as a JSON string and parsed again on every Init.
            var config = Utils.JsonToDictionary(BCCache.Api.DataConfig.RawDataConfig["iap_package"]);
            foreach (Dictionary<string, object> package in config.Get<List<object>>("items"))
            {
                // Packages of other units are skipped, so a unit with no matching packages shows
                // an empty list.
                if (package.Get<int>("unit") != unit) continue;
                string productId = package.Get<string>("id");
                Button button = Instantiate(PackagePrefab, List);
                button.name = productId;
                // The text key depends on the unit; unit 1 uses ID_GUI_IAP_PACKAGE_1, filled with
                // the quantity and the price.
                button.GetComponentInChildren<Text>(true).text = LanguageManager.api.GetKey("ID_GUI_IAP_PACKAGE_" + unit,
                    package.Get<long>("quantity").ToMoneyFormat(), package.Get<long>("price").ToMoneyFormat());
                // The flag passed to iapGetToken is true only for the Diamond unit; productId is a
                // fresh local each iteration, so each button buys its own package.
                BCUtils.AddClickListener(button, "Iap", () => BCGameController.Api.iapGetToken(productId, unit == (int)EnumChargeUnit.Diamond, OnPurchased));
                button.gameObject.SetActive(true);
            }
        }

        private void OnPurchased(bool isSuccess, string receiptId)
        {
            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(isSuccess ? "ID_GUI_IAP_SUCCESS" : "ID_GUI_IAP_FAILED"));
        }

        public override void OnBackFunction()
        {
            // The base back handling runs first, then the caller's close callback if one was
            // given.
            base.OnBackFunction();
            if (_onCloseAction != null)
            {
                _onCloseAction();
            }
        }
    }
}
