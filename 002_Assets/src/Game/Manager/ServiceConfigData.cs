/*
 * Parses the service configuration downloaded at startup and spreads it across this object and the
 * global BCConfig and BCCache settings. Parse picks the device section named by GetDevice and
 * reads URLs, languages, maintenance and update flags. It then writes many optional keys into
 * BCConfig only when they are present, so absent keys keep their existing values. It also stores
 * per-function level and VIP limits, which GetLockedFunction turns into a lookup cache keyed by
 * function name. The ProcessLimitFunction overloads use that lookup to enable, disable or hide UI
 * controls.
 */
using System.Collections.Generic;
using System;
using Studio;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

public class ServiceConfigData
{
    public string Device;
    public string Version;
    public bool CanGoGame;
    public string IapType;
    public string CpidUrl;
    public string ResourceUrl;
    public string AssetBundleUrl;
    public string Asset2DVersion;
    public string AssetBundleVersion;
    public String[] LanguageList;
    public String LanguageDefault;
    public String FontDefault;
    public bool IsMaintainServer;
    public string TitleMaintain;
    public string MessageMaintain;
    public bool IsHaveNotifyBoard;
    public int MaxThread;
    public String MessageBoxTitle;
    public String CloseText;
    public bool forceUpdateGame = false;
    public string forceUpdateGameMessage;
    public string forceUpdateGameUrl = null;
    public Dictionary<string, object> FirstAsset;
    public bool IsSandBox;
    /// <summary>
    /// Lưu trữ mảng cấu hình chức năng giới hạn nhận được từ Server
    /// </summary>
    private readonly List<LimitFunctionData> _lstLimitFunctionData = new List<LimitFunctionData>();
    /// <summary>
    /// Maps a function name to a limit. A null value means the player meets both unlock levels; a
    /// non-null value is the limit still in force. ReloadLimitFunction builds it lazily.
    /// </summary>
    private readonly Dictionary<string, LimitFunctionData> _listCachedLimitFunction = new Dictionary<string, LimitFunctionData>();
    public string LoginWebGLUrl;
    public string RegisterWebGLUrl;
    public string MG;
    public string DataConfigUrl;
    public ServiceConfigData()
    {
    }

    public ServiceConfigData Parse(Dictionary<string, object> dicData)
    {
        // The device entry is itself a JSON string, not a nested object, so it is decoded before
        // version, can_go_game, iap_type and the value under key '1' are read. GetDevice returns
        // "Android", so the 'Android' entry is the one used.
        Device = GetDevice();
        Dictionary<string, object> deviceData = Utils.JsonToDictionary(Utils.Get<string>(dicData, Device));
        Version = Utils.Get<string>(deviceData, "version");
        CanGoGame = Utils.Get<bool>(deviceData, "can_go_game");
        IapType = Utils.Get<string>(deviceData, "iap_type");
        CpidUrl = Utils.Get<string>(deviceData, "1");
        ResourceUrl = Utils.Get<string>(dicData, "resource");
        AssetBundleUrl = Utils.Get<string>(dicData, "assetbundle");
        
        // Each entry is cast to string, so a non-string element throws InvalidCastException.
        var lst = Utils.Get<List<object>>(dicData,"language_list");
        LanguageList = new string[lst.Count];
        for (int i = 0; i < lst.Count; i++)
        {
            LanguageList[i] = (string)lst[i];
        }

        LanguageDefault = Utils.Get<string>(dicData, "language_default");
        FontDefault = Utils.Get<string>(dicData, "font_default");

        var maintain = Utils.Get<Dictionary<string, object>>(dicData,"maintain_server");
        
        // The maintenance flag, title and message all come from the nested 'maintain_server'
        // object.
        IsMaintainServer = Utils.Get<bool>(maintain,"is_maintain");
        
        TitleMaintain = Utils.Get<string>(maintain,"title");
        MessageMaintain = Utils.Get<string>(maintain, "message");

        // Defaults to 1 thread when the key is absent.
        MaxThread = dicData.ContainsKey("max_thread")
            ? Utils.Get<int>(dicData, "max_thread")
            : 1;

        // The force-update flag arrives as an integer and is converted with Utils.ToBool, like the
        // other 0/1 flags below.
        forceUpdateGame = Utils.ToBool(Utils.Get<int>(dicData, "force_update_game"));
        forceUpdateGameMessage = Utils.Get<string>(dicData, "force_update_game_message");
        forceUpdateGameUrl = Utils.Get<string>(dicData, "force_update_game_url");

        MessageBoxTitle = Utils.Get<string>(dicData, "message_box_title");
        CloseText = Utils.Get<string>(dicData, "close_text");

        BCConfig.Api.WebUrl = Utils.Get<string>(dicData, "login_url");
        // Only a positive value replaces both timeouts; otherwise the existing timeouts stay.
        var requestTimeOut = Utils.Get<int>(dicData, "request_time_out");
        if (requestTimeOut > 0)
        {
            BCConfig.Api.RequestTimeOutGame = requestTimeOut;
            BCConfig.Api.RequestTimeOut = requestTimeOut;
        }
        DataConfigUrl = Utils.Get<string>(dicData, "data_config_url");

        // Fills the list that the locked-function lookup reads. The cache built from it is rebuilt
        // only when GetLockedFunction finds the cache empty.
        var limitFunctionList = Utils.Get<List<object>>(dicData, "gioi_han_tinh_nang_data");
        this.ParseLimitFunctionData(limitFunctionList);

        ParseDataInGame(dicData);

        // The OS value comes from Utils.GetGameOS, not from the downloaded data.
        BCConfig.Api.M_gameOS = Utils.GetGameOS();

        // Both names are lowercased before storage; 'pmName' is optional, while 'mgName' is read
        // unconditionally.
        BCConfig.Api.MGName = Utils.Get<string>(dicData, "mgName").ToLower();
        if (dicData.ContainsKey("pmName"))
        {
            BCConfig.Api.PMName = Utils.Get<string>(dicData, "pmName").ToLower();
        }
        
        
        BCConfig.Api.MaxBuyQuantity = Utils.Get<int>(dicData,"max_inventory_chosen_quantity");

        if (dicData.ContainsKey("chat_max_message"))
        {
            BCConfig.Api.MaxChatMessage = Utils.Get<int>(dicData,"chat_max_message");
        }

        if (dicData.ContainsKey("chat_max_message_length"))
        {
            BCConfig.Api.MaxChatMessageLength = Utils.Get<int>(dicData,"chat_max_message_length");
        }

        // 'has_update_asset' sets a static on BaseLoader2 rather than a BCConfig field.
        if (dicData.ContainsKey("has_update_asset"))
        {
            BaseLoader2.IsCheckUpdate = Utils.ToBool(Utils.Get<int>(dicData,"has_update_asset"));
        }

        if (dicData.ContainsKey("adCountDown"))
        {
            BCConfig.Api.AdCountDown = Utils.Get<int>(dicData,"adCountDown");
        }

        if (dicData.ContainsKey("totalAdViewToday"))
        {
            BCConfig.Api.TotalAdViewToday = Utils.Get<int>(dicData,"totalAdViewToday");
        }

        if (dicData.ContainsKey("goldAddViewAd"))
        {
            BCConfig.Api.GoldAddViewAd = Utils.Get<long>(dicData,"goldAddViewAd");
        }

        if (dicData.ContainsKey("currencyViewAd"))
        {
            BCConfig.Api.CurrencyViewAd = Utils.Get<int>(dicData,"currencyViewAd");
        }

        if (dicData.ContainsKey("maxGoldAds"))
        {
            BCConfig.Api.MaxGoldAds = Utils.Get<long>(dicData,"maxGoldAds");
        }

        if (dicData.ContainsKey("suiteIdGiftUpdateInfo"))
        {
            BCConfig.Api.UpdateInfoSuiteID = Utils.Get<int>(dicData,"suiteIdGiftUpdateInfo");
        }

        if (dicData.ContainsKey("suiteIdGiftLinkAccount"))
        {
            BCConfig.Api.LinkFacebookSuiteID = Utils.Get<int>(dicData, "suiteIdGiftLinkAccount");
        }

        if (dicData.ContainsKey("afk_kick_seconds"))
        {
            BCConfig.Api.AFKKickThreshHold = Utils.Get<int>(dicData, "afk_kick_seconds");
        }

        if (dicData.ContainsKey("fb_upload_url"))
        {
            BCConfig.Api.FBUploadURL = Utils.Get<string>(dicData, "fb_upload_url");
        }
        
        if (dicData.ContainsKey("WebGLStreamingAssetUrl"))
        {
            BCConfig.Api.WebGLStreamingAssetUrl = Utils.Get<string>(dicData, "WebGLStreamingAssetUrl");
        }

        if (dicData.ContainsKey("is_fix_screen_size"))
        {
            BCConfig.Api.isFixScreenSize = Utils.ToBool(Utils.Get<int>(dicData, "is_fix_screen_size"));
        }

        if (dicData.ContainsKey("is_show_random_tutorial"))
        {
            BCConfig.Api.isShowRandomTutorial = Utils.ToBool(Utils.Get<int>(dicData, "is_show_random_tutorial"));
        }

        if (dicData.ContainsKey("random_tutorial_delay_time"))
        {
            BCConfig.Api.RandomTutorialDelayTime = Utils.Get<int>(dicData, "random_tutorial_delay_time");
        }

        if (dicData.ContainsKey("random_tutorial_duration_time"))
        {
            BCConfig.Api.RandomTutorialDurationTime = Utils.Get<int>(dicData, "random_tutorial_duration_time");
        }

        if (dicData.ContainsKey("random_tutorial_max_time"))
        {
            BCConfig.Api.RandomTutorialMaxTime = Utils.Get<int>(dicData, "random_tutorial_max_time");
        }

        if (dicData.ContainsKey("gId"))
        {
            BCConfig.GameId = Utils.Get<int>(dicData, "gId");
        }
        
        // These overrides apply only when resources are remote and the build is in review mode.
        // 'IsShow18Warning' writes back into IsReview itself, and it is read last in this block.
        if (!BCResource.Api.IsLocalResource && BCConfig.Api.IsReview)
        {
            if (dicData.ContainsKey("IsShowLoginFacebook"))
            {
                BCConfig.Api.IsShowLoginFacebook = Utils.ToBool(Utils.Get<int>(dicData, "IsShowLoginFacebook"));
            }
    
            if (dicData.ContainsKey("IsShowIap"))
            {
                BCConfig.Api.IsShowIap = Utils.ToBool(Utils.Get<int>(dicData, "IsShowIap"));
            }
    
            if (dicData.ContainsKey("IsShowSignUp"))
            {
                BCConfig.Api.IsShowSignUp = Utils.ToBool(Utils.Get<int>(dicData, "IsShowSignUp"));
            }
    
            if (dicData.ContainsKey("IsShowQuickPlay"))
            {
                BCConfig.Api.IsShowQuickPlay = Utils.ToBool(Utils.Get<int>(dicData, "IsShowQuickPlay"));
            }
    
            if (dicData.ContainsKey("IsShow18Warning"))
            {
                BCConfig.Api.IsReview = Utils.ToBool(Utils.Get<int>(dicData, "IsShow18Warning"));
            }
        }

        // The one_signal keys are read unconditionally, unlike most keys above.
        BCConfig.isDisableOneSignal = Utils.ToBool(Utils.Get<int>(dicData, "one_signal_is_disable"));
        BCConfig.NotificationAppId = Utils.Get<string>(dicData, "one_signal_notification_app_id");
        BCConfig.NotificationProjectNumber = Utils.Get<string>(dicData, "one_signal_notification_project_number");
        // An empty project number is stored as null rather than as an empty string.
        if (BCConfig.NotificationProjectNumber == string.Empty)
        {
            BCConfig.NotificationProjectNumber = null;
        }

        // These limits are appended to BCCache.Api.DataConfig.LimitFunction, on top of whatever it
        // already holds. That store is separate from the list that GetLockedFunction reads.
        if (dicData.ContainsKey("limit_function"))
        {
            var limitFunctions = Utils.Get<List<object>>(dicData, "limit_function");
            if (limitFunctions != null)
            {
                foreach (Dictionary<string, object> limit_function in limitFunctions)
                {
                    BCCache.Api.DataConfig.LimitFunction.Add(new LimitFunctionData(limit_function));
                }
            }
        }

        if (dicData.ContainsKey("game_condition_url"))
        {
            BCConfig.Api.ConditionAndAgreementUrl = Utils.Get<string>(dicData, "game_condition_url");
            DebugX.Log("game_condition_url: " + BCConfig.Api.ConditionAndAgreementUrl);
        }
        
        if (dicData.ContainsKey("max_item_mail_receive_all"))
        {
            BCConfig.Api.Max_item_mail_receive_all = Utils.Get<int>(dicData, "max_item_mail_receive_all");
        }

        if (dicData.ContainsKey("is_show_language_change"))
        {
            BCConfig.Api.IsShowChangeLanguage = Utils.ToBool(Utils.Get<int>(dicData, "is_show_language_change"));
        }

        if (dicData.ContainsKey("fb_fanpage"))
        {
            BCConfig.Api.FacebookFanpageUrl = Utils.Get<string>(dicData, "fb_fanpage");
        }
        
        // Local builds leave BCConfig.Api.DataConfigUrl unchanged; the DataConfigUrl field of this
        // object is set from 'data_config_url' independently.
        switch (BCConfig.Api.ResourceConfigType)
        {
            case EnumResourceConfigType.Dev:
                BCConfig.Api.DataConfigUrl = Utils.Get<string>(dicData, "dataconfigurl_dev");
                break;
            case EnumResourceConfigType.QC:
                BCConfig.Api.DataConfigUrl = Utils.Get<string>(dicData, "dataconfigurl_qc");
                break;
            case EnumResourceConfigType.Online:
                BCConfig.Api.DataConfigUrl = Utils.Get<string>(dicData, "dataconfigurl_online");
                break;
        }
        
        if (dicData.ContainsKey("show_event_tutorial"))
        {
            BCConfig.Api.IsShowEventTutorial = Utils.ToBool(Utils.Get<int>(dicData, "show_event_tutorial"));
        }

        if (dicData.ContainsKey("isShowPuzzleCardButton"))
        {
            BCConfig.Api.isShowPuzzleCardButton = Utils.ToBool(Utils.Get<int>(dicData, "isShowPuzzleCardButton"));
        }
        
        if (dicData.ContainsKey("errorKey_egt"))
        {
            BCConfig.Api.EGTUrl = Utils.Get<string>(dicData, "errorKey_egt");
        }

        if (dicData.ContainsKey("is_show_treasure_wheel"))
        {
            BCConfig.Api.isShowTreasureWheelButton = Utils.ToBool(Utils.Get<int>(dicData, "is_show_treasure_wheel"));
        }

        // Returns itself so callers can chain after parsing.
        return this;
    }

    public void ParseDataInGame(Dictionary<string, object> dicData)
    {
    }

    public string GetDevice()
    {
        return "Android";
    }

    /// <summary>
    /// Phase lại dữ liệu setup giới hạn lại công năng
    /// </summary>
    public void ParseLimitFunctionData(List<object> lstData)
    {
        // Replaces the previous list, and a null input leaves it empty. Each element must be a
        // dictionary or the cast throws. The lookup cache is not cleared here, so a filled cache
        // keeps its old entries until ReloadLimitFunction runs.
        _lstLimitFunctionData.Clear();
        if (lstData == null)
        {
            lstData = new List<object>();
        }

        for (int i = 0; i < lstData.Count; i++)
        {
            _lstLimitFunctionData.Add(new LimitFunctionData((Dictionary<String, object>)lstData[i]));
        }
    }

    /// <summary>
    /// Hàm tìm kiếm
    /// </summary>
    public LimitFunctionData GetLockedFunction(string funName)
    {
        // An empty cache triggers a rebuild that evaluates the player's current levels. Later
        // level changes are not seen until ReloadLimitFunction is called again.
        if (_listCachedLimitFunction.Count == 0)
        {
            ReloadLimitFunction();
        }

        // Phần tìm kiếm dựa vào tên
        if (_listCachedLimitFunction.ContainsKey(funName))
        {
            return _listCachedLimitFunction[funName];
        }
        // A name not in the list logs a warning and returns null, which callers treat as unlocked.
        DebugX.LogWarning(String.Format("Function {0} cần kiểm tra không có trong danh sách", funName));
        return null;
    }

    /// <summary>
    /// Tạo listCache 
    /// </summary>
    public void ReloadLimitFunction()
    {
        // For each limit, a player at or above both LevelUnlock and VipLeveUnlock gets a null
        // entry. For example, Level 10 and VIPLevel 2 against LevelUnlock 15 and VipLeveUnlock 0
        // stores the limit, so the function stays locked. Dictionary.Add throws if two limits
        // share a FunctionName.
        _listCachedLimitFunction.Clear();
        for (int i = 0; i < _lstLimitFunctionData.Count; i++)
        {
            LimitFunctionData item = _lstLimitFunctionData[i];
            if (BCModel.Api.Player.InfoBase.Level >= item.LevelUnlock &&
                    BCModel.Api.Player.InfoBase.VIPLevel >= item.VipLeveUnlock)
            {
                _listCachedLimitFunction.Add(item.FunctionName, null);
            }
            else
            {
                _listCachedLimitFunction.Add(item.FunctionName, item);
            }
        }
    }
    /// <summary>
    /// True both for unlocked functions and for unknown function names.
    /// </summary>
    public bool IsUnlockedFunction(string funName)
    {
        return (GetLockedFunction(funName) == null);
    }
    /// <summary>
    /// Guards against a null button, then looks for a child named 'Text' with a Text2 component. If
    /// either is missing, txt stays null and the label is left alone.
    /// </summary>
    public bool ProcessLimitFunction(string funName, Button btn)
    {
        if (btn == null)
        {
            DebugX.LogError(this + ":ProcessLimitFunction" + " button of funName " + "<" + funName + ">" + " is null...");
            return false;
        }

        var txtT = btn.transform.Find("Text");
        Text2 txt = null;

        if (txtT == null)
        {
        }
        else
        {
            txt = txtT.GetComponent<Text2>();
        }
        return ProcessLimitFunction(funName, btn, txt);
    }

    /// <summary>
    /// Same child lookup as the Button overload, without the null check on the control.
    /// </summary>
    public bool ProcessLimitFunction(string funName, Toggle toggle)
    {
        var txtT = toggle.transform.Find("Text");
        Text2 txt = null;

        if (txtT == null)
        {
        }
        else
        {
            txt = txtT.GetComponent<Text2>();
        }
        return ProcessLimitFunction(funName, toggle, txt);
    }

    /// <summary>
    /// Locked functions are always hidden. Unlocked ones are activated only when
    /// isActiveWhenUnlocked is true; otherwise their active state is left as is. Returns true when
    /// the function is unlocked.
    /// </summary>
    public bool ProcessLimitFunction(string funName, GameObject gobj, bool isActiveWhenUnlocked = false)
    {
        // Goes through the global BCConfig.Api.ServiceConfigData instance rather than this object.
        LimitFunctionData lf = BCConfig.Api.ServiceConfigData.GetLockedFunction(funName);
        if (lf == null)
        {
            if (isActiveWhenUnlocked)
            {
                gobj.gameObject.SetActive(true);
            }
            return true;
        }

        gobj.gameObject.SetActive(false);
        return false;
    }

    public bool ProcessLimitFunction(string funName, Button btn, Text2 txt)
    {
        LimitFunctionData lf = BCConfig.Api.ServiceConfigData.GetLockedFunction(funName);

        // Resets the button to enabled and visible first, so a button locked on an earlier call is
        // restored once it becomes unlocked.
        btn.interactable = true;
        btn.gameObject.SetActive(true);

        if (lf == null)
        {
            if (txt != null)
            {
                // Clears any unlock hint set by an earlier call and refreshes the label.
                txt.alternativeText = string.Empty;
                txt.OnLanguageChanged();
            }

            return true;
        }

        // HiddenType.disable keeps the button visible but non-interactable, with a level hint. For
        // example, LevelUnlock 15 is passed as the only parameter of the ID_GUI_LEVEL_UNLOCK key.
        // Any other hidden type hides the button.
        if (lf.hiddenType == HiddenType.disable)
        {
            if (txt != null)
            {
                List<object> list = new List<object>();
                list.Add(lf.LevelUnlock);
                txt.alternativeText = LanguageManager.api.GetKey("ID_GUI_LEVEL_UNLOCK", list);
                txt.OnLanguageChanged();
            }
            btn.interactable = false;
        }
        else
        {
            btn.gameObject.SetActive(false);
        }

        // False means the function is locked, whether the button was disabled or hidden.
        return false;
    }

    public bool ProcessLimitFunction(string funName, Toggle toggle, Text2 txt)
    {

        LimitFunctionData lf = BCConfig.Api.ServiceConfigData.GetLockedFunction(funName);

        // Mirrors the Button overload: reset first, then clear the hint when unlocked, or, when
        // locked, either disable with a level hint or hide.
        toggle.interactable = true;

        toggle.gameObject.SetActive(true);

        if (lf == null)
        {
            if (txt != null)
            {
                txt.alternativeText = string.Empty;
                txt.OnLanguageChanged();
            }

            return true;
        }

        if (lf.hiddenType == HiddenType.disable)
        {
            if (txt != null)
            {
                List<object> list = new List<object>();
                list.Add(lf.LevelUnlock);
                txt.alternativeText = LanguageManager.api.GetKey("ID_GUI_LEVEL_UNLOCK", list);
                txt.OnLanguageChanged();
            }

            toggle.interactable = false;
        }
        else
        {
            toggle.gameObject.SetActive(false);
        }

        return false;
    }
}
