using System;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>One seat at the table: the player sitting there (none: hidden), their gold, level and gun with its bullet value.</summary>
    public partial class BCUserInDesk : MonoBehaviour
    {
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
        public int CurrentGunGroupID { get; set; }
        public int CurrentGunKindID { get; set; }

        public void Sit(UserInDeskInfo info, bool isMine)
        {
            UserInfo = info;
            gameObject.SetActive(true);
            NickText.text = info.Nick;
            LevelText.text = info.Level.ToString();
            GoldText.text = info.Gold.ToMoneyFormat();
            GemText.text = info.Gem.ToMoneyFormat();
            GunKindInfo gunKind = SetGunKind(info.GunID, info.BulletMultiple);
            Gun.Init(info.StationId, isMine, CurrentBulletMultiple, gunKind.Skins[0], this);
            Gun.ChangeGunMultiple(CurrentBulletMultiple);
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
            throw new NotImplementedException();
        }

        public void ChangeUserWing(int wingId)
        {
            throw new NotImplementedException();
        }

        public void ChangeAvatar(string avatarId)
        {
            throw new NotImplementedException();
        }
    }
}
