/*
 * Holds the logged-in account and player state in one lazily created instance, plus a server clock
 * reference used to estimate latency. Logout clears all of it, so the next read of AccountInfo or
 * Player builds fresh empty objects.
 */
using System;
using UnityEngine;

namespace Studio.BC
{
    public class BCModel
    {
        static BCModel _api;

        public static BCModel Api
        {
            // Created on first access and shared from then on.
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

        /// <summary>Seconds between a server time stamp (ms) and the server's time now (estimated from GET_TIME_SERVER).</summary>
        public float GetLatency(long serverTime)
        {
            // If TimeServer is 1,000,000 ms, recorded at StartTimeClient 10 s, then at realtime
            // 12.5 s serverNow is 1,002,500 and a stamp of 1,002,000 gives 0.5 s. A stamp ahead of
            // the estimate gives 0.
            long serverNow = TimeServer + (long)((Time.realtimeSinceStartup - StartTimeClient) * 1000f);
            return Math.Max(0, serverNow - serverTime) / 1000f;
        }

        public void Logout()
        {
            _accountInfo = null;
            _player = null;
            TimeServer = 0;
            StartTimeClient = 0;
        }
    }
}
