/*
 * Holds the hand-game config parsed from a dictionary, and a test panel that spawns a chosen fish
 * on a chosen path. The panel fills two dropdowns from the cached fish wiki keys and the fish path
 * data. InstanceFish reads the chosen ids back by cutting the text prefixes and sends them to the
 * battle controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class OneTwoThreeData
    {
        public int TimesPlay;
        public int DurationTime;
        public float RewardMultiplier;

        /// <summary>
        /// Reads the three config keys into the fields and returns this instance, so parsing can be
        /// chained to construction.
        /// </summary>
        public OneTwoThreeData Parse(Dictionary<string, object> data)
        {
            TimesPlay = Utils.Get<int>(data, "times_play");
            DurationTime = Utils.Get<int>(data, "duration_time");
            RewardMultiplier = Utils.Get<float>(data, "reward_multiplier");
            return this;
        }
    }

    public class BCFishTesting : MonoBehaviour
    {
        public Dropdown FishDropDown;
        public Dropdown FishPathDropDown;

        private List<string> _listFish;
        private List<string> _listPath;

        void Start()
        {
            if (_listFish == null)
            {
                _listFish = new List<string>();
            }
            _listFish.Clear();
            FishDropDown.ClearOptions();
            foreach (KeyValuePair<int, FishWikiData> kp in BCCache.Api.DataConfig.FishWiki)
            {
                _listFish.Add("Fish " + kp.Key.ToString());
            }

            FishDropDown.AddOptions(_listFish);

            if (_listPath == null)
            {
                _listPath = new List<string>();
            }
            _listPath.Clear();
            FishPathDropDown.ClearOptions();

            foreach (KeyValuePair<string, FishPathChild> kp in BCConfig.Api.M_FishPathData.Data)
            {
                _listPath.Add("FishPath " + kp.Key);
            }
            FishPathDropDown.AddOptions(_listPath);
        }

        public void InstanceFish()
        {
            // Cuts the prefix Start added: "Fish " is 5 characters and "FishPath " is 9. Changing
            // either label means changing these counts too.
            string fishIdString = FishDropDown.options[FishDropDown.value].text.Remove(0, 5);
            string pathIdString = FishPathDropDown.options[FishPathDropDown.value].text.Remove(0, 9);
            DebugX.Log(fishIdString + "; " + pathIdString);
            // Path ids above 500 go to the parade spawner; for example, 501 spawns a parade fish
            // and 500 a normal one.
            if (Utils.ToInt(pathIdString) > 500)
                BCBattleController.Api.SpawnParadeFishTesting(Utils.ToInt(fishIdString), Utils.ToInt(pathIdString));
            else
                BCBattleController.Api.SpawnFishTesting(Utils.ToInt(fishIdString), Utils.ToInt(pathIdString));
        }

        /// <summary>
        /// Leaves the test battle view and returns to the Central main view.
        /// </summary>
        public void Back()
        {
            BCViewHelper.Api.Battle.Hide("BattleTest");
            BCViewHelper.Api.Main.Show("Central");
        }
    }
}
