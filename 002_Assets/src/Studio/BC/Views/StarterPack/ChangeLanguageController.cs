/*
 * Language picker. It feeds a list of LanguageChangeData to a DynamicScroller and tracks the
 * selected language ID, starting from the configured language. Clicking a row only changes that
 * in-memory selection. Confirm writes the choice to config and PlayerPrefs, then reloads the
 * "BCLoading" scene after a confirm box. When a login token exists, the server is told first, and
 * every connected service is disconnected before the reload. Picking the current language just
 * hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using TTBT.DynamicScroller;
using UnityEngine.UI;
using System;

namespace Studio.BC
{
    public class ChangeLanguageController : MonoBehaviour, IDynamicScrollerDelegate
    {
        public DynamicScroller Scroller;
        public ChangeLanguageItem PrefabItem;
        public Button ConfirmButton;

        /// <summary>
        /// Created on first access through LanguageData, so callers never see null.
        /// </summary>
        private List<LanguageChangeData> _languageData;

        /// <summary>
        /// Set from config in Awake, changed by clicks, and compared with config on confirm.
        /// </summary>
        private string _selectedLanguageID;

        /// <summary>
        /// The cell currently showing the tick. It is captured in GetCellView or by a click, so the
        /// next click can untick it.
        /// </summary>
        private ChangeLanguageItem _selectedItem;
        private float _cellHeight;

        public List<LanguageChangeData> LanguageData
        {
            get
            {
                if(_languageData == null)
                {
                    _languageData = new List<LanguageChangeData>();
                }

                return _languageData;
            }
        }

        #region IDynamicScrollerDelegate implementation
        public int GetCellCount(DynamicScroller scroller)
        {
            return LanguageData.Count;
        }

        public float GetCellSize(DynamicScroller scroller, int dataIndex)
        {
            // Every row uses the one height measured from the prefab in Awake.
            return _cellHeight;
        }

        public DynamicScrollerCellView GetCellView(DynamicScroller scroller, int dataIndex)
        {
            ChangeLanguageItem item = scroller.GetCellView(PrefabItem, dataIndex) as ChangeLanguageItem;

            item.SetData(LanguageData[dataIndex]);
            item.OnClickSelectAction = OnClickChangeLanguage;

            // Remembers the visible cell for the current selection so OnClickChangeLanguage can
            // untick it later.
            if (LanguageData[dataIndex].LanguageID == _selectedLanguageID)
            {
                _selectedItem = item;
            }

            return item;
        }
        #endregion

        void Awake()
        {
            // The height is read before the prefab is hidden. The prefab serves only as the
            // template passed to the scroller.
            _cellHeight = PrefabItem.GetComponent<RectTransform>().rect.size.y;
            PrefabItem.gameObject.SetActive(false);
            Scroller.Delegate = this;
            BCUtils.AddClickListener(ConfirmButton, "Language Change", OnConfirmLanguage);

            // SetData compares entries against this ID, so Awake must run before SetData.
            _selectedLanguageID = BCConfig.Api.M_Language;
        }

        public void SetData(LanguageData rawLanguageData)
        {
            LanguageData.Clear();

            // Rows appear in the dictionary's enumeration order. The isSelected flags are reset so
            // only the current language is ticked.
            foreach(KeyValuePair<string, LanguageChangeData> data in rawLanguageData.Data)
            {
                if(data.Value.LanguageID == _selectedLanguageID)
                {
                    data.Value.isSelected = true;
                }
                else
                {
                    data.Value.isSelected = false;
                }

                LanguageData.Add(data.Value);
            }

            // Rebuilds the rows through GetCellCount, GetCellSize and GetCellView.
            Scroller.ReloadData(true);
        }

        public void OnClickChangeLanguage(ChangeLanguageItem selectedItem)
        {
            // Clears the flag on the data itself, which covers a previously selected row whose
            // cell was never captured in _selectedItem.
            var selectedData = LanguageData.Find(x=>x.LanguageID == _selectedLanguageID);
            if (selectedData != null)
                selectedData.isSelected = false;

            if (_selectedItem != null)
                _selectedItem.Select(false);
            _selectedItem = selectedItem;
            _selectedItem.Select(true);
            // Only the in-memory ID changes here. Config stays unchanged until OnConfirmLanguage.
            _selectedLanguageID = selectedItem.Data.LanguageID;
        }

        public void OnConfirmLanguage()
        {
            // Change login language
            if (!string.IsNullOrEmpty(BCModel.Api.AccountInfo.LoginToken))
            {
                // A non-empty login token means a logged-in session. In that case the change is
                // saved and sent to the server before reloading.
                if (BCConfig.Api.M_Language != _selectedLanguageID)
                {
                    BCConfig.Api.M_Language = _selectedLanguageID;
                    // Persisted under the "language" key so the choice survives the scene reload.
                    PlayerPrefs.SetString("language", BCConfig.Api.M_Language);
                    PlayerPrefs.Save();

                    BCGameService.Api.SendChangeLanguage(() =>
                    {
                        // Notify success and reload scene
                        BCViewHelper.Api.ShowConfirmBox(LanguageManager.api.GetKey("ID_GUI_LANGUAGE_CHANGE_SUCCESS"), () =>
                        {
                            BCViewHelper.Api.Popup.Hide("ChangeLanguage");

                            // Each of the four services is disconnected only if connected, before
                            // the loading scene starts.
                            if (BCGameService.Api.IsConnected())
                            {
                                BCGameService.Api.Disconnect();
                            }
                            if (BCBattleService.Api.IsConnected())
                            {
                                BCBattleService.Api.Disconnect();
                            }
                            if (BCExternalService.Api.IsConnected())
                            {
                                BCExternalService.Api.Disconnect();
                            }
                            if (BCPKService.Api.IsConnected())
                            {
                                BCPKService.Api.Disconnect();
                            }

                            Application.LoadLevel("BCLoading");
                        });
                    });
                }
                else
                {
                    BCViewHelper.Api.Popup.Hide("ChangeLanguage");
                }
                
            }
            else
            {
                // Without a login token, no server call is made: the choice is saved and the scene
                // reloads after the confirm box.
                if (BCConfig.Api.M_Language != _selectedLanguageID)
                {
                    BCConfig.Api.M_Language = _selectedLanguageID;
                    PlayerPrefs.SetString("language", BCConfig.Api.M_Language);
                    PlayerPrefs.Save();

                    // Notify success and reload scene
                    BCViewHelper.Api.ShowConfirmBox(LanguageManager.api.GetKey("ID_GUI_LANGUAGE_CHANGE_SUCCESS"), () =>
                    {
                        BCViewHelper.Api.Popup.Hide("ChangeLanguage");
                        Application.LoadLevel("BCLoading");
                    });
                }
                else
                {
                    BCViewHelper.Api.Popup.Hide("ChangeLanguage");
                }
            }
        }
    }

    /// <summary>
    /// One language row: an ID and a display name read by Parse from the "id" and "name" keys. The
    /// isSelected flag drives the row's tick.
    /// </summary>
    public class LanguageChangeData
    {
        public string LanguageID;
        public string LanguageName;
        public bool isSelected;

        public LanguageChangeData Parse(Dictionary<string, object> data)
        {
            LanguageID = Utils.Get<string>(data, "id", true);
            LanguageName = Utils.Get<string>(data, "name", true);

            return this;
        }
    }
}
