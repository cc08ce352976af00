using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCTournamentViewController : MonoBehaviour
    {
        public void ChangeJoinButtonState(EnumTournamentJoinType joinType)
        {
            throw new NotImplementedException();
        }
    }
}
