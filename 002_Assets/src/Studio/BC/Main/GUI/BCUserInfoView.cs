/*
 * Drives an account profile panel. Each time it is enabled, it subscribes to resource updates and
 * fills the avatar, charm, nick, account id, achievement title, level and VIP progress, and
 * contact fields from BCModel. It then asks the game service for VIP info to work out the amount
 * needed for the next VIP level. Button and field listeners are wired once in Awake. The update
 * and Facebook-link flows write their results back to BCModel and call OnEnable again to redraw,
 * and OnDisable drops the subscription so the refresh handler only runs while the panel is active.
 */
#region

using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Studio.BC
{
    public class BCUserInfoView : MonoBehaviour
    {
        public BCAvatarView avatar;
        public BCDynamicImage AchievementTitle;
        public Button ChangeAvatarButton;
        public Text txtCharm;
        public Text inputNick;
        public Button btnEditNick;
        public Text inputIdAccount;

        public Text2 txtLevel;
        public Text2 txtVipLevel;
        public Slider barExpLevel;
        public Slider barExpVip;
        public Text txtLevelExpPercent;
        public Text2 txtVipRequired;

        public InputField inputPhone;
        public InputField inputCMND;
        public InputField inputEmail;
        public Button btnUpdate;
        public Button UpdateReward;

        public Button LinkFacebookIconButton;
        public Button LinkFacebookTextButton;
        public Text2 txtFacebook;
        public Button UpdateFacebookReward;

        public Button btnVip;
        public Button btnChangePass;

        public Button GiftCodeButton;

        /// <summary>
        /// Set in the VIP info callback as require_for_next_level times exchange_rate, truncated
        /// (200 and 0.5 give 100), then passed to the VIP popup. It holds zero until the first
        /// response arrives and keeps the last computed value after that.
        /// </summary>
        private int vndNeedToUpVIPLevel;

        /// <summary>
        /// Runs once per component, so each handler is registered a single time. RemoveAllListeners
        /// on the three input fields clears any runtime listeners before the value-change handlers
        /// are attached. Both Facebook buttons route to the same sync handler.
        /// </summary>
        private void Awake()
        {
            BCUtils.AddClickListener(ChangeAvatarButton, GetType().Name, OnClickChangeAvatar);
            BCUtils.AddClickListener(btnUpdate, GetType().Name, OnClickUpdate);
            BCUtils.AddClickListener(btnChangePass, GetType().Name, OnClickChangePass);
            BCUtils.AddClickListener(btnVip, GetType().Name, OnClickVip);
            inputPhone.onValueChanged.RemoveAllListeners();
            inputPhone.onValueChanged.AddListener(onChangePhone);
            inputCMND.onValueChanged.RemoveAllListeners();
            inputCMND.onValueChanged.AddListener(onChangeCmnd);
            inputEmail.onValueChanged.RemoveAllListeners();
            inputEmail.onValueChanged.AddListener(onChangeEmail);
            BCUtils.AddClickListener(btnEditNick, GetType().Name, OnClickEditNick);
            BCUtils.AddClickListener(GiftCodeButton, GetType().Name, OnGiftCodeButtonClick);
            BCUtils.AddClickListener(UpdateReward, GetType().Name, OnClickUpdateReward);
            BCUtils.AddClickListener(UpdateFacebookReward, GetType().Name, OnClickFacebookUpdateReward);
            LinkFacebookIconButton.name = "LinkFacebookIconButton";
            BCUtils.AddClickListener(LinkFacebookIconButton, GetType().Name, OnClickSyncFB);
            LinkFacebookTextButton.name = "LinkFacebookTextButton";
            BCUtils.AddClickListener(LinkFacebookTextButton, GetType().Name, OnClickSyncFB);
        }

        private void OnDisable()
        {
            BCGameController.Api.OnUpdateUserResources -= OnUpdateUserResources;
        }

        private void OnEnable()
        {
            // Removing before adding keeps exactly one subscription, because OnEnable is also
            // called directly from the update and Facebook sync callbacks while the panel is
            // already enabled. Removing a delegate that is not attached does nothing.
            BCGameController.Api.OnUpdateUserResources -= OnUpdateUserResources;
            BCGameController.Api.OnUpdateUserResources += OnUpdateUserResources;
            var player = BCModel.Api.Player;
            avatar.SetData(player.InfoBase);
            txtCharm.text = player.InfoBase.Charm.ToString();
            inputNick.text = player.InfoBase.Nick;
            var achievementTitleID = BCModel.Api.Player.InfoBase.AchievementTitleID;
            // An ID of zero or less hides the title image; any positive ID shows the asset of the
            // config achievement with that ID.
            if (achievementTitleID > 0)
            {
                AchievementTitle.gameObject.SetActive(true);
                AchievementTitle.SetImage(
                    BCCache.Api.DataConfig.ListAchievement.Find(x => x.Id == achievementTitleID).Asset, false, null,
                    false);
            }
            else
            {
                AchievementTitle.gameObject.SetActive(false);
            }

            // The first token stays "0" until the VIP info response replaces it with the formatted
            // amount; the second is the next VIP level, so level 3 shows "4".
            txtVipRequired.SetTokens("0", (player.InfoBase.VIPLevel + 1).ToString());
            txtLevel.SetTokens(player.InfoBase.Level.ToString());
            txtVipLevel.SetTokens(player.InfoBase.VIPLevel.ToString());
            inputPhone.text = BCModel.Api.AccountInfo.Phone;
            inputEmail.text = BCModel.Api.AccountInfo.Email;
            inputIdAccount.text = player.InfoBase.PlayerId.ToString();
            inputCMND.text = BCModel.Api.AccountInfo.CMND;
            // A total of zero or less fills the bar, which avoids dividing by zero; 30 of 120
            // gives 0.25.
            barExpLevel.value = player.InfoBase.LevelTotalExp > 0
                ? (float) player.InfoBase.LevelExp / player.InfoBase.LevelTotalExp
                : 1;
            // The cast truncates, so 0.999 shows "99%" rather than rounding up.
            txtLevelExpPercent.text = (int) (barExpLevel.value * 100) + "%";
            barExpVip.value = player.InfoBase.VipLevelTotalExp > 0
                ? (float) player.InfoBase.VIPExp / player.InfoBase.VipLevelTotalExp
                : 1;
            // This runs after the fields are assigned, because setting InputField.text fires
            // onValueChanged and may already have enabled the button through checkEnableUpdate.
            btnUpdate.interactable = false;
            UpdateReward.gameObject.SetActive(!BCModel.Api.AccountInfo.IsGetGiftUpdateInfo);
            // The "not logged" text appears only when the account is neither synced with Facebook
            // nor logged in through it.
            txtFacebook.SetLocalize(
                !BCModel.Api.AccountInfo.IsSyncedFacebook && BCModel.Api.AccountInfo.UserLoginType != EnumUserType.Facebook
                    ? "ID_GUI_NOT_LOG_FB_YET"
                    : "ID_GUI_ACCOUNT_CONNECTED_FB");
            // Depends only on the sync flag, so an account that logged in through Facebook but is
            // not synced still shows the reward button.
            UpdateFacebookReward.gameObject.SetActive(!BCModel.Api.AccountInfo.IsSyncedFacebook);
            BCGameService.Api.GetVipInfo(response =>
            {
                var vipReqForNextLevel = Utils.Get<int>(response, "require_for_next_level");
                var rate = Utils.Get<float>(response, "exchange_rate");
                vndNeedToUpVIPLevel = (int) (vipReqForNextLevel * rate);
                // A requirement of zero or less hides the text entirely.
                txtVipRequired.gameObject.SetActive(vipReqForNextLevel > 0);
                txtVipRequired.SetTokens(Utils.ToQuantityFormat(vndNeedToUpVIPLevel, false),
                    (player.InfoBase.VIPLevel + 1).ToString());
            });
        }

        /// <summary>
        /// Refreshes only level, VIP level, avatar, nick and charm; the progress bars and contact
        /// fields keep the values from the last OnEnable.
        /// </summary>
        private void OnUpdateUserResources()
        {
            var player = BCModel.Api.Player;
            txtLevel.SetTokens(player.InfoBase.Level.ToString());
            txtVipLevel.SetTokens(player.InfoBase.VIPLevel.ToString());
            avatar.SetData(player.InfoBase);
            inputNick.text = player.InfoBase.Nick;
            txtCharm.text = player.InfoBase.Charm.ToString();
        }

        /// <summary>
        /// The button is enabled when at least one of phone, CMND or email is non-empty; their
        /// contents are not checked beyond that.
        /// </summary>
        private void checkEnableUpdate()
        {
            var result = true;
            if (string.IsNullOrEmpty(inputPhone.text) && string.IsNullOrEmpty(inputCMND.text) &&
                string.IsNullOrEmpty(inputEmail.text))
            {
                result = false;
            }

            btnUpdate.interactable = result;
        }

        /// <summary>
        /// Each field handler ignores its argument and re-reads all three fields.
        /// </summary>
        private void onChangePhone(string value)
        {
            checkEnableUpdate();
        }

        private void onChangeCmnd(string value)
        {
            checkEnableUpdate();
        }

        private void onChangeEmail(string value)
        {
            checkEnableUpdate();
        }

        /// <summary>
        /// The popup callback receives the created object; the reward list comes from the suite ID
        /// configured for the info-update reward.
        /// </summary>
        private void OnClickUpdateReward()
        {
            BCSound.Api.PlaySound("button3");
            BCViewHelper.Api.PopupNotify.Show("SuiteRewardItemView", go =>
            {
                var suiteRewardView = go.GetComponent<BCSuiteRewardView>();
                var ids = BCCache.Api.DataConfig.GetSuiteCommonRewards(BCConfig.Api.UpdateInfoSuiteID);
                suiteRewardView.SetData(ids);
            });
        }

        private void OnClickFacebookUpdateReward()
        {
            BCSound.Api.PlaySound("button3");
            BCViewHelper.Api.PopupNotify.Show("SuiteRewardItemView", go =>
            {
                var suiteRewardView = go.GetComponent<BCSuiteRewardView>();
                var ids = BCCache.Api.DataConfig.GetSuiteCommonRewards(BCConfig.Api.LinkFacebookSuiteID);
                suiteRewardView.SetData(ids);
            });
        }

        /// <summary>
        /// If the player already owns a nick-change card, the change view opens directly. Otherwise
        /// the card definition is found in the config, its shop entry is offered through quick buy,
        /// and the view opens only when the purchase callback reports success.
        /// </summary>
        private void OnClickEditNick()
        {
            BCSound.Api.PlaySound("button3");
            var foundItem =
                BCModel.Api.Player.Inventory.ListConsumable.Find(x => x.SubType == EnumItemSubType.ChangeNickCard);
            if (foundItem != null)
            {
                BCViewHelper.Api.PopupNotify.Show("ChangeNickView");
                return;
            }

            foundItem = BCCache.Api.DataConfig.ListConsumable.Values.ToList().Find(
                x =>
                    x.SubType == EnumItemSubType.ChangeNickCard);
            var itemToBuy =
                BCCache.Api.DataConfig.Shop.Find(x => x.ShopId == foundItem.ShopId);
            BCGameController.Api.ShowShopQuickBuy(itemToBuy,
                ok =>
                {
                    if (ok)
                        BCViewHelper.Api.PopupNotify.Show("ChangeNickView");
                });
        }

        private void OnClickVip()
        {
            BCSound.Api.PlaySound("button3");
            BCGameController.Api.ShowVipInfo(vndNeedToUpVIPLevel);
        }

        private void OnClickUpdate()
        {
            BCSound.Api.PlaySound("button3");

            BCViewHelper.Api.ShowLoading();
            // Sends all three fields together; the callback runs only on a response.
            BCGameService.Api.ChangePhoneAndCmnd(inputPhone.text, inputCMND.text, inputEmail.text,
                response =>
                {
                    // The server message is treated as a language key and translated before it is
                    // shown.
                    var message = Utils.Get<string>(response, "message");
                    BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(message));
                    // The values stored are read from the fields when the response arrives, not
                    // when the request was sent.
                    BCModel.Api.AccountInfo.Phone = inputPhone.text;
                    BCModel.Api.AccountInfo.CMND = inputCMND.text;
                    BCModel.Api.AccountInfo.Email = inputEmail.text;
                    // Redraws the whole panel and refetches VIP info.
                    OnEnable();
                    BCViewHelper.Api.HideLoading();
                    // The gift flag arrives as an int and is converted to bool; the reward button
                    // is reset afterwards because OnEnable above still used the old flag.
                    BCModel.Api.AccountInfo.IsGetGiftUpdateInfo =
                        Utils.ToBool(Utils.Get<int>(response, "isGetGiftUpdateInfo"));
                    UpdateReward.gameObject.SetActive(!BCModel.Api.AccountInfo.IsGetGiftUpdateInfo);
                });
        }

        private void OnClickChangePass()
        {
            BCSound.Api.PlaySound("button3");
            BCViewHelper.Api.PopupNotify.Show("ChangePasswordView");
        }

        public void OnClickSyncFB()
        {
            BCSound.Api.PlaySound("button3");
            // Nothing happens for accounts that are already synced or logged in through Facebook.
            if (BCModel.Api.AccountInfo.IsSyncedFacebook || BCModel.Api.AccountInfo.UserLoginType == EnumUserType.Facebook)
                return;

            BCViewHelper.Api.ShowLoading();

            // Restores a cached token from the "facebook" pref. If the expiration fails to parse,
            // TryParse leaves DateTime.MinValue, which is earlier than now, so the token is
            // cleared. Without the pref, whatever token the model already holds is used.
            if (ObscuredPrefs.HasKey("facebook"))
            {
                var fbInfo = Utils.JsonToDictionary(ObscuredPrefs.GetString("facebook"));
                BCModel.Api.AccountInfo.FBAccessToken = Utils.Get<string>(fbInfo, "fbToken");
                var fbTokenExpiration = Utils.Get<string>(fbInfo, "fbTokenExpiration");
                DateTime.TryParse(fbTokenExpiration, out BCModel.Api.AccountInfo.FBTokenExpiredTime);
                if (BCModel.Api.AccountInfo.FBTokenExpiredTime < DateTime.Now)
                    BCModel.Api.AccountInfo.FBAccessToken = string.Empty;
            }

            // Only a success callback is passed. On success it marks the account synced, hides the
            // reward button, stores the token, saves the login, redraws through OnEnable and hides
            // the loading indicator.
            Action<string> sync = token =>
            {
                BCGameService.Api.SyncAccountToFB(token,
                    response =>
                    {
                        BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_MESSAGE_SYNC_FB_SUCCESS"));
                        BCModel.Api.AccountInfo.IsSyncedFacebook = true;
                        UpdateFacebookReward.gameObject.SetActive(!BCModel.Api.AccountInfo.IsSyncedFacebook);
                        BCModel.Api.AccountInfo.FBAccessToken = token;
                        BCGameController.Api.SaveLogin();
                        OnEnable();
                        BCViewHelper.Api.HideLoading();
                    });
            };

            // A non-empty token is sent straight to the server; otherwise a Facebook login is
            // started and its returned token is synced, ignoring the expiry value.
            if (!string.IsNullOrEmpty(BCModel.Api.AccountInfo.FBAccessToken))
            {
                sync(BCModel.Api.AccountInfo.FBAccessToken);
            }
            else
            {
                BCViewHelper.Api.ShowLoading();
                BCFacebook.Api.Login((token, expired) => { sync(token); }, BCConfig.Api.FBPermissions);
            }
        }

        /// <summary>
        /// Opens the gift code popup by name after the click sound.
        /// </summary>
        public void OnGiftCodeButtonClick()
        {
            BCSound.Api.PlaySound("button3");
            BCViewHelper.Api.PopupNotify.Show("GiftCodeView");
        }

        public void OnClickChangeAvatar()
        {
            BCSound.Api.PlaySound("button3");
            BCViewHelper.Api.PopupNotify.Show("ChangeAvatarView");
        }
    }
}
