using System.Collections.Generic;
using UnityEngine;

namespace Studio.BC
{
    public class ClearFishFX : MonoBehaviour
    {
        /// <summary>The fish cleared off the table die under the fade.</summary>
        public void AddClearFishList(Dictionary<int, BCFish> clearFishList)
        {
            foreach (BCFish fish in clearFishList.Values)
            {
                // Destroyed fish compare equal to null and are skipped. PlayDie ignores fish that
                // are already dying.
                if (fish != null)
                {
                    fish.PlayDie();
                }
            }
        }
    }
}
