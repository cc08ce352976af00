/*
 * Shows a paged tutorial of images and localized text read from a raw "details" list. SetData
 * wires the two arrow buttons, builds a map from each entry's "id" to its text key and image, and
 * opens page 1. The arrows step _currentID within 1..Count, so the ids are expected to be the
 * consecutive numbers 1 to N.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCEventTutorial : MonoBehaviour
    {
        public Button LeftArrow;
        public Button RightArrow;
        public BCDynamicImage TutorialImage;
        public Text2 TutorialText;

        private Dictionary<int, EventTutorialData> _data;
        private int _currentID;

        public void SetData(Dictionary<string, object> rawData)
        {
            BCUtils.AddClickListener(LeftArrow, "Event Tutorial", OnLeftArrowButtonClick);
            BCUtils.AddClickListener(RightArrow, "Event Tutorial", OnRightArrowButtonClick);

            var details = Utils.Get<List<object>>(rawData, "details");
            _data = new Dictionary<int, EventTutorialData>();

            // A missing or empty "details" leaves _data empty, and ShowTutorial then changes
            // nothing on screen.
            if (details != null && details.Count > 0)
            {
                // Each element is cast to Dictionary<string, object>. A repeated "id" makes
                // Dictionary.Add throw an ArgumentException.
                foreach (Dictionary<string, object> item in details)
                {
                    var id = Utils.Get<int>(item, "id");
                    var locId = Utils.Get<string>(item, "loc_id");
                    var asset2d = Utils.Get<string>(item, "asset2d");
                    _data.Add(id, new EventTutorialData(locId, asset2d));
                }
            }

            ShowTutorial(1);
        }

        private void ShowTutorial(int id)
        {
            _currentID = id;
            // _currentID is stored even when there is no data, so the arrows keep their bounds at
            // 1..0.
            if (_data.Count == 0)
                return;
            // The indexer throws KeyNotFoundException if no entry has the current id, for example
            // when the ids start at 0 instead of 1.
            TutorialImage.SetImage(_data[_currentID].Asset2d);
            TutorialText.SetLocalize("ID_GUI_EVENT_TUTORIAL_" + _data[_currentID].LocID);
        }

        public void OnLeftArrowButtonClick()
        {
            if (_currentID > 1)
                _currentID--;
            ShowTutorial(_currentID);
        }

        public void OnRightArrowButtonClick()
        {
            // The upper bound is the entry count; with 3 entries the right arrow stops at id 3.
            if (_currentID < _data.Count)
                _currentID++;
            ShowTutorial(_currentID);
        }
    }

    public class EventTutorialData
    {
        public string LocID;
        public string Asset2d;

        public EventTutorialData(string locID, string asset2D)
        {
            LocID = locID;
            Asset2d = asset2D;
        }
    }
}
