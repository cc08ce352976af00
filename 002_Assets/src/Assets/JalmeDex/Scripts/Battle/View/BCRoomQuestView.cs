using System;
using UnityEngine;

namespace Studio.BC
{
    public partial class BCRoomQuestView : MonoBehaviour
    {
        public void RoomQuestInit(int questId, int questTargetId, int currentQuantity, int maxQuantity, int bossId)
        {
            gameObject.SetActive(questId > 0);
        }

        public void RoomQuestUpdate(int questId, int questTargetId, int currentQuantity, int maxQuantity, int reward)
        {
            throw new NotImplementedException();
        }
    }
}
