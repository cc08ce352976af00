/*
 * Fills a tournament's position and its buy-more entries from a dictionary; Parse returns the same
 * instance, so it can follow new directly, since there is no constructor that takes data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class TournamentData
    {
        public int Pos;
        public List<BuyMoreData> BuyMoreListData = new List<BuyMoreData>();

        public TournamentData Parse(Dictionary<string, object> data)
        {
            Pos = Utils.Get<int>(data, "Pos", true);
            // A fresh list each parse, empty when BuyMoreListData is absent.
            BuyMoreListData = new List<BuyMoreData>();
            var buyMoreListDataList = Utils.Get<List<object>>(data, "BuyMoreListData");
            if (buyMoreListDataList != null)
            {
                foreach (var item in buyMoreListDataList)
                {
                    BuyMoreListData.Add(new BuyMoreData(item as Dictionary<string, object>));
                }
            }
            return this;
        }
    }
}
