/*
 * Data for one gun entry in the in-game list. ExpValue works as a countdown: setting it stores the
 * seconds and the current real time. Reading it subtracts the time elapsed since then, clamped at
 * 0. GetRealExpValue returns the stored value without that reduction.
 */
using UnityEngine;
using UnityEngine.UI;
using TTBT.DynamicScroller;

namespace Studio.BC
{
    public class InGameGunGroupInfo
    {
        public int GunID;
        public int GroupId;
        public string Name;
        public string GunAvatarID;
        public int SkillID;
        public bool IsActive;
        public bool IsInUse;

        private int _expValue;

        private float _startTime;

        public int ExpValue
        {
            set
            {
                _expValue = value;
                _startTime = Time.realtimeSinceStartup;
            }
            get
            {
                // For example, a value set to 100 and read 2.5 seconds later gives 97.5, which is
                // truncated to 97.
                float realCreditYet = Time.realtimeSinceStartup - _startTime;
                float expValueShow = _expValue - realCreditYet;
                if (expValueShow < 0)
                {
                    expValueShow = 0;
                }

                return (int)expValueShow;
            }
        }

        public int GetRealExpValue()
        {
            return _expValue;
        }
    }
}
