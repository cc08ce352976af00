using System;

namespace Studio.BC
{
    public partial class BCModel
    {
        static BCModel _api;

        public static BCModel Api
        {
            get { return _api ?? (_api = new BCModel()); }
        }

        private AccountInfo _accountInfo;
        private PlayerInfo _player;

        public AccountInfo AccountInfo
        {
            get { return _accountInfo ?? (_accountInfo = new AccountInfo()); }
            set { _accountInfo = value; }
        }

        public PlayerInfo Player
        {
            get { return _player ?? (_player = new PlayerInfo()); }
            set { _player = value; }
        }

        public float StartTimeClient;
        public long TimeServer;

        public float GetLatency(long serverTime)
        {
            throw new NotImplementedException();
        }

        public void Logout()
        {
            throw new NotImplementedException();
        }
    }
}
