/*
 * Fills one seat's view and keeps it in step with later changes at the table. Sit shows the texts
 * from a UserInDeskInfo, resolves the gun kind and bullet multiple through SetGunKind, hands them
 * with the kind's first skin to Gun, then applies the wing. Later calls each refresh only their
 * own part: gun value, gun kind, gem, chat, wing or avatar. SetGunKind is the shared step that
 * keeps CurrentGunKindID, CurrentGunGroupID and CurrentBulletMultiple in line with the gun shown,
 * so it must run before Gun reads them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>One seat at the table: the player sitting there (none: hidden), their gold, level and gun with its bullet value.</summary>
    public class BCUserInDesk : MonoBehaviour
    {
        /// <summary>
        /// Sit replaces this info and Leave swaps in a fresh empty one, so an empty seat never
        /// holds the last player's data.
        /// </summary>
        public UserInDeskInfo UserInfo = new UserInDeskInfo();
        public BCUserStationController UserStationController;
        public BCGun Gun;
        public Text NickText;
        public Text LevelText;
        public Text GoldText;
        public Text GemText;
        public Image AvatarImage;
        public Transform MedalPosition;
        public GameObject EnergyBar;
        public GameObject Notify;
        public bool IsShowTaskButton;
        public BulletMultipleInfo CurrentBulletMultiple;
        /// <summary>
        /// CurrentGunGroupID and CurrentGunKindID are set only by SetGunKind, from the gun kind the
        /// config returns for the server's gun ID.
        /// </summary>
        public int CurrentGunGroupID { get; set; }
        public int CurrentGunKindID { get; set; }
        /// <summary>Opens my own info or, at another seat, that player's.</summary>
        public Button AvatarButton;
        /// <summary>A chat message shows for ChatTime seconds.</summary>
        public Text ChatText;
        public float ChatTime = 3f;

        private void Awake()
        {
            // The listener reads UserInfo at click time, so it follows whoever sits here later
            // without being registered again.
            AvatarButton.AddClickListener(GetType().Name, () =>
            {
                if (UserInfo.StationId == BCBattleController.Api.MySelfInfo.StationId)
                {
                    BCBattleController.Api.ShowUserInfo();
                }
                else
                {
                    BCBattleController.Api.ShowOtherUserInfo(UserInfo.StationId, UserInfo.UserId);
                }
            });
        }

        public void Sit(UserInDeskInfo info, bool isMine)
        {
            UserInfo = info;
            gameObject.SetActive(true);
            NickText.text = info.Nick;
            LevelText.text = info.Level.ToString();
            GoldText.text = info.Gold.ToMoneyFormat();
            GemText.text = info.Gem.ToMoneyFormat();
            // This must run before Gun.Init because it sets CurrentBulletMultiple, which both Init
            // and ChangeGunMultiple read.
            GunKindInfo gunKind = SetGunKind(info.GunID, info.BulletMultiple);
            // The kind's first skin is always used, so the kind needs at least one skin.
            Gun.Init(info.StationId, isMine, CurrentBulletMultiple, gunKind.Skins[0], this);
            Gun.ChangeGunMultiple(CurrentBulletMultiple);
            ChangeUserWing(info.WingID);
        }

        public void Leave()
        {
            UserInfo = new UserInDeskInfo();
            gameObject.SetActive(false);
        }

        private GunKindInfo SetGunKind(int gunID, int bulletMultiple)
        {
            GunKindInfo gunKind = BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(gunID);
            CurrentGunKindID = gunKind.ID;
            CurrentGunGroupID = gunKind.GroupID;
            // If no entry's Money equals the server value, the kind's first entry is used. For
            // example, with entries of 100 and 200 in that order, a value of 150 gives the 100
            // entry.
            CurrentBulletMultiple = gunKind.BulletMultiple.Find(x => x.Money == bulletMultiple) ?? gunKind.BulletMultiple[0];
            return gunKind;
        }

        public void OnHideTaskButtonClick()
        {
            IsShowTaskButton = false;
        }

        /// <summary>The mark that a lucky match quest of mine is done.</summary>
        public void ShowNotify(bool isShow)
        {
            Notify.SetActive(isShow);
        }

        public void UpdateGem(long gem)
        {
            GemText.text = gem.ToMoneyFormat();
        }

        public void UpdateGunMultiple(int money)
        {
            // The lookup runs again with the current kind's ID, and only the entry whose Money
            // equals money changes the bullet value.
            SetGunKind(CurrentGunKindID, money);
            Gun.ChangeGunMultiple(CurrentBulletMultiple);
        }

        public void UpdateGunKindID(int stationId, int bulletMultiple, int gunID)
        {
            GunKindInfo gunKind = SetGunKind(gunID, bulletMultiple);
            Gun.ChangeGunInBattle(stationId, CurrentBulletMultiple, gunKind.Skins[0]);
        }

        public void ShowChatMessage(int chatId)
        {
            // The text is the localized key of the config chat entry whose Id equals chatId.
            ChatText.text = LanguageManager.api.GetKey(BCCache.Api.DataConfig.ChatInfos.Find(x => x.Id == chatId).LocId);
            // Cancelling first restarts the timer. A new message then stays its full ChatTime
            // instead of being cleared by an earlier message's pending hide.
            CancelInvoke("HideChatMessage");
            Invoke("HideChatMessage", ChatTime);
        }

        private void HideChatMessage()
        {
            ChatText.text = string.Empty;
        }

        /// <summary>The wing behind the gun; 0: none.</summary>
        public void ChangeUserWing(int wingId)
        {
            // The old wing is always removed first, so a wingId of 0 leaves the gun with no wing.
            Utils.ClearAllChild(Gun.WingContainer);
            if (wingId > 0)
            {
                // The prefab "wing_" plus the ID loads asynchronously. The copy takes the prefab's
                // name, so it drops Unity's "(Clone)" suffix.
                BCCache.Api.GetPrefabWingAsync("wing_" + wingId, prefab => Instantiate(prefab, Gun.WingContainer).name = prefab.name);
            }
        }

        /// <summary>The seat shows the avatar of the config picked.</summary>
        public void ChangeAvatar(string avatarId)
        {
            Asset2dData avatar = BCCache.Api.DataConfig.Asset2d[EnumDynamicImageType.Avatar].Find(x => x.Id == avatarId);
            // An unknown avatarId clears the sprite; a known one loads from Resources under
            // "Sprites/".
            AvatarImage.sprite = avatar != null ? Resources.Load<Sprite>("Sprites/" + avatar.Asset) : null;
        }
    }
}
