using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCWorldBossView : MonoBehaviour
    {
        public void WorldBossInit(float nextBossTime, int bossKind, int multipleMin, int multipleMax)
        {
            throw new NotImplementedException();
        }
    }
}
