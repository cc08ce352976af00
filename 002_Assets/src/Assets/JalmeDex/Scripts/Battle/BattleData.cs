using System;
using System.Collections.Generic;

namespace Studio.BC
{
    public partial class BattleData
    {
        public bool isBuyMore;
        public bool isUseAmmo;

        public Action<float, int, int, int> SendUserFire;
        public Action<List<int>, int, int> SendCatchFish;
        public Action<int, int, List<int>, int> SendCatchSpecialFish;
        public Action<int> SendChangeWing;
        public Action<Action> QuitBattle;
        public Action<GunKindInfo, bool, List<BuyMoreData>> NotEnoughMoneyAction;

        public void SetUpBattleData()
        {
            throw new NotImplementedException();
        }
    }
}
