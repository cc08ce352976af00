using UnityEngine;

namespace Studio.BC
{
    public partial class BCSpecialFishItemView : MonoBehaviour
    {
        public ItemData itemData;
        public FishGameType FishGameId;
    }
}
