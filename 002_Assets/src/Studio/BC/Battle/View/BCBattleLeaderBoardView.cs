/*
 * Hides the battle's leaderboard by deactivating its own object.
 */
using System;
using UnityEngine;

namespace Studio.BC
{
    public class BCBattleLeaderBoardView : MonoBehaviour
    {
        public void HideLeaderBoard()
        {
            gameObject.SetActive(false);
        }
    }
}
