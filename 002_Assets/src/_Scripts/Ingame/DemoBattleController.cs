using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class DemoBattleController : MonoBehaviour
    {
        public static DemoBattleController Api;

        public void RemoveBullet(BCBullet bcBullet)
        {
            throw new NotImplementedException();
        }
    }
}
