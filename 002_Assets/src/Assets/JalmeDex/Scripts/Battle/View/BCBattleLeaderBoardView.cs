using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCBattleLeaderBoardView : MonoBehaviour
    {
        public void HideLeaderBoard()
        {
            gameObject.SetActive(false);
        }
    }
}
