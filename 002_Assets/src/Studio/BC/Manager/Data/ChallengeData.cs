/*
 * Reads one challenge from a dictionary: the scalar settings first, then two nested lists, rewards
 * and BuyMoreListData. Each list is rebuilt from a list of dictionaries through the
 * ChallengeRewardData and BuyMoreData constructors. Parse never touches the last four fields, so
 * they start at false or 0 and keep whatever callers set across later Parse calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class ChallengeData
    {
        public int Id;
        public int BattleID;
        public string LocId;
        public string Trophy;
        public long RegisterFee;
        public EnumChargeUnit RegisterFeeType;
        public int BattleDuration;
        public int MaxJoinTime;
        public List<ChallengeRewardData> rewards = new List<ChallengeRewardData>();
        public List<BuyMoreData> BuyMoreListData = new List<BuyMoreData>();
        public bool IsUpdatedLeaderboard;
        public int State;
        public bool IsRegister;
        public int TotalPlayer;

        public ChallengeData(Dictionary<string, object> data)
        {
            Parse(data);
        }

        public void Parse(Dictionary<string, object> data)
        {
            Id = Utils.Get<int>(data, "Id", true);
            BattleID = Utils.Get<int>(data, "BattleID", true);
            LocId = Utils.Get<string>(data, "LocId", true);
            Trophy = Utils.Get<string>(data, "Trophy", true);
            RegisterFee = Utils.Get<long>(data, "RegisterFee", true);
            RegisterFeeType = (EnumChargeUnit)Utils.Get<int>(data, "RegisterFeeType", true);
            BattleDuration = Utils.Get<int>(data, "BattleDuration", true);
            MaxJoinTime = Utils.Get<int>(data, "MaxJoinTime", true);
            // A fresh list is made on each Parse, so a second Parse replaces the rewards rather
            // than appending to them; if Get returns null, the list stays empty.
            rewards = new List<ChallengeRewardData>();
            var rewardsList = Utils.Get<List<object>>(data, "rewards");
            if (rewardsList != null)
            {
                foreach (var item in rewardsList)
                {
                    // An entry that is not a Dictionary<string, object> reaches the constructor as
                    // null through the as cast.
                    rewards.Add(new ChallengeRewardData(item as Dictionary<string, object>));
                }
            }
            BuyMoreListData = new List<BuyMoreData>();
            var buyMoreListDataList = Utils.Get<List<object>>(data, "BuyMoreListData");
            if (buyMoreListDataList != null)
            {
                foreach (var item in buyMoreListDataList)
                {
                    BuyMoreListData.Add(new BuyMoreData(item as Dictionary<string, object>));
                }
            }
        }
    }
}
