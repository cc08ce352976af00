using System;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public partial class BCUserInDesk : MonoBehaviour
    {
        public UserInDeskInfo UserInfo;
        public BCUserStationController UserStationController;
        public BCGun Gun;
        public Text GoldText;
        public Text GemText;
        public Image AvatarImage;
        public Transform MedalPosition;
        public bool IsShowTaskButton;
        public BulletMultipleInfo CurrentBulletMultiple;
        public int CurrentGunGroupID { get; set; }
        public int CurrentGunKindID { get; set; }

        public void OnHideTaskButtonClick()
        {
            throw new NotImplementedException();
        }

        public void ShowNotify(bool isShow)
        {
            throw new NotImplementedException();
        }

        public void UpdateGem(long gem)
        {
            throw new NotImplementedException();
        }

        public void UpdateGunMultiple(int money)
        {
            throw new NotImplementedException();
        }

        public void UpdateGunKindID(int stationId, int bulletMultiple, int gunID)
        {
            throw new NotImplementedException();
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
