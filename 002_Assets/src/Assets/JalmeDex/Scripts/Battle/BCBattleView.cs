using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCBattleView : MonoBehaviour
    {
        public BCBattleBackground BackGround;
        public BCBattleLeaderBoardView RightScene_LeaderBoard;
        public BCSkillGroupsView SkillGroupsView;
        public BCWorldBossView WorldBoss;
        public BCRoomQuestView RoomQuest;
        public UserQuestController UserQuest;
        public List<BCUserInDesk> UserInDeskList = new List<BCUserInDesk>();
        public Transform BulletContent;
        public Transform EffectContent;
        public Transform NetContent;
        public Transform FishContent;
        public Transform TopPriorityContent;
        public bool IsFlipFish;

        public void InitBattle()
        {
            throw new NotImplementedException();
        }

        public void ResetBattleBoard()
        {
            throw new NotImplementedException();
        }

        public void OnPreloadComplete()
        {
            throw new NotImplementedException();
        }

        public void ResetEffectSkills(List<float> skillEffectTimeLeft)
        {
            throw new NotImplementedException();
        }

        public void SetSettingPanelState(bool isShow)
        {
            throw new NotImplementedException();
        }

        public Vector3 GetGunPositon(int stationId)
        {
            throw new NotImplementedException();
        }

        public Vector3 GetBulletPosition(int stationId)
        {
            throw new NotImplementedException();
        }

        public Vector3 GetPlayerAvatarPosition(int stationId)
        {
            throw new NotImplementedException();
        }

        public void LockFishState()
        {
            throw new NotImplementedException();
        }

        public void LockFishState(bool isShow, bool isLock)
        {
            throw new NotImplementedException();
        }

        public void UpdateLockFish(Vector2 startPos, Vector2 targetPos, float angle)
        {
            throw new NotImplementedException();
        }

        public void UpdateUnLockFish()
        {
            throw new NotImplementedException();
        }

        public float CheckLockFishCoolDown()
        {
            throw new NotImplementedException();
        }

        public void MySelf(UserInDeskInfo userInDeskInfo)
        {
            throw new NotImplementedException();
        }

        public void UserCome(UserInDeskInfo userInDeskInfo)
        {
            throw new NotImplementedException();
        }

        public void UserLeft(int stationId)
        {
            throw new NotImplementedException();
        }

        public void UserLevelUpAddItem(List<int> suiteCommonIds)
        {
            throw new NotImplementedException();
        }

        public void SetActiveEnergySkill(int stationId)
        {
            throw new NotImplementedException();
        }

        public int GetStationIDBaseOnUserID(int userId)
        {
            throw new NotImplementedException();
        }

        public void SetSkillQuantity(EnumIngameSkillType skillType, int id, int quantity, int shopId)
        {
            throw new NotImplementedException();
        }

        public void ChangeChallengeBattlePoint(long battlePoint)
        {
            throw new NotImplementedException();
        }

        public void ChangeTournamentClassText(string text)
        {
            throw new NotImplementedException();
        }

        public void ChangeChallengeTotalPlayer(int totalPlayer)
        {
            throw new NotImplementedException();
        }

        public void ChangeChallengeRank(int rank)
        {
            throw new NotImplementedException();
        }

        public void InitChallengeTimeLeft(long timeLeft)
        {
            throw new NotImplementedException();
        }

        public void ShowJackpot(int remainTime)
        {
            throw new NotImplementedException();
        }

        public void HideJackpot()
        {
            throw new NotImplementedException();
        }

        public void UpdateJackpotPrice(long jackpotPrice)
        {
            throw new NotImplementedException();
        }

        public void UserUpdateLevel(int stationId, int level)
        {
            throw new NotImplementedException();
        }

        public void UserUpdateGoldCatchFish(int stationId, long goldReward, long totalGold)
        {
            throw new NotImplementedException();
        }

        public void UserUpdateGold(int stationId, long totalGold)
        {
            throw new NotImplementedException();
        }

        public BulletMultipleInfo GetBulletMultipleFromStationID(int stationId)
        {
            throw new NotImplementedException();
        }

        public GunKindInfo GetGunKindFromStationID(int stationId)
        {
            throw new NotImplementedException();
        }

        public void UserShot(int stationId, float angle)
        {
            throw new NotImplementedException();
        }

        public void UserShot(int stationId, float angle, int bulletMultiple, int gunID, long totalGold)
        {
            throw new NotImplementedException();
        }

        public void ShowChangeWingView()
        {
            throw new NotImplementedException();
        }

        public void ChangeActiveWing(int wingId)
        {
            throw new NotImplementedException();
        }
    }
}
