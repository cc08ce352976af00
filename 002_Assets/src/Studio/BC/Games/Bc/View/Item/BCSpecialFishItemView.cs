/*
 * Holds the consumable item or fish game that a fish carries.
 */
using UnityEngine;

namespace Studio.BC
{
    public class BCSpecialFishItemView : MonoBehaviour
    {
        public ItemData itemData;
        public FishGameType FishGameId;
    }
}
