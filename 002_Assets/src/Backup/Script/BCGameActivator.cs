/*
 * Runs the game's startup sequence. One frame after Start, it copies the inspector settings into
 * BCConfig, BCResource and BaseLoader2, then requests the service config from a root URL chosen by
 * ConfigUrlType. The response is decrypted if marked as encrypted, checked for an error code and
 * for a redirect to another config URL, and then parsed into BCConfig.Api.ServiceConfigData.
 * Unless the server is in maintenance or a forced update is required, InitResource loads the asset
 * bundles and the UI atlas and runs BCLoading with progress shown in DownloadStatus. It then
 * starts BCGameController. Network errors retry at once without limit.
 */
using DG.Tweening;
using Studio.Resource2D;
using System;
using System.Collections;
using System.Collections.Generic;
using Studio.BC;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// Most inspector values are read once in InitGame. The three config links are the exception:
    /// GetServiceConfigRootLink reads them again on every request, and SetServiceConfigURL can
    /// overwrite them.
    /// </summary>
    public class GameActivator : MonoBehaviour
    {
        public DownloadStatusView DownloadStatus;
        public RefPrefabManageUI AtlasPrefferrence;
        public Slider ProgressSlider;
        public Text ProgressText;
        public Text ProgressStatus;
        public Text VersionText;
        public Transform CanvasTranform;
        public Image LogoGame;
        public Sprite vnTexture;
        public Sprite enTexture;
        #region Config Game Settings

        /// <summary>
        /// Picks the root link: Online uses ServiceConfigLink_Release, EGT uses
        /// ServiceConfigLink_Egt, and any other value uses ServiceConfigLink. Online also drops the
        /// "Beta" prefix from the version label.
        /// </summary>
        [Space(10)] public EnumConfigType ConfigUrlType;
        public string ServiceConfigLink ;
        public string ServiceConfigLink_Egt;
        public string ServiceConfigLink_Release;
       
        public EnumResourceConfigType ResourceConfigType;

        #region -- AssetBundle Setup --
        /// <summary>
        /// When set, InitGame turns on BaseLoader2.EncryptFileName before any bundle is loaded.
        /// </summary>
        [Space(5)]
        [Header("AssetBundle Settings")]
        public bool EncryptAssetBundleName;
        #endregion

        #region -- Game Setup --
        [Space(5)][Header("Game Settings")]
        public bool IsShowChangeLanguage;
        /// <summary>
        /// Used only when PlayerPrefs has no stored "language". Its enum name becomes
        /// BCConfig.Api.M_Language, and only the exact string "vn" switches status texts, logos and
        /// textures to Vietnamese.
        /// </summary>
        public EnumLanguageConfigType DefaultLanguage;
        public bool IsShowSignUp;
        public bool IsShowIap;
        public bool IsShowLoginFacebook;
        public bool IsShowQuickPlay;
        /// <summary>
        /// In review mode gem purchases are hidden. Gold purchases are shown in both modes.
        /// </summary>
        public bool IsReview;
        public bool IsPreloadPrefabs;
        public bool IsFixScreenSize;
        /// <summary>
        /// InitGame resets this to false before it is copied to BCConfig and sent as the emulator
        /// query parameter, so the request carries emulator=0.
        /// </summary>
        [HideInInspector]
        public bool IsEmulator;
        #endregion

        #region -- Debug Setup --
        [Space(5)]
        [Header("Debug Settings")]
        public bool IsSocketDebug;
        /// <summary>
        /// Turns all Unity logging on or off when InitGame runs.
        /// </summary>
        public bool IsUnityLog;
        #endregion
        /// <summary>
        /// Sent as the gameVersion query parameter, stored in BCConfig as M_gameVersion and
        /// M_VersionCode, and shown in the version label and in config error messages.
        /// </summary>
        [Space(5)]
        [Header("Server Settings")]
        public string ServiceConfigVersion = "999";
        /// <summary>
        /// Used only in the version label. With the defaults in Online mode the label reads
        /// "v.1.0.0.999".
        /// </summary>
        public string GameVersion = "1.0.0";
        
        /// <summary>
        /// Local takes the atlas from AtlasPrefferrence and skips all bundle downloads. Internal
        /// sets BaseLoader2.IsInternalResource.
        /// </summary>
        [Space(10)] public EnumResourceType Resource = EnumResourceType.Internal;
        public bool HasStreamingAsset = true;
        #endregion
        
        private bool _isInitResourceCompleted = false;
        /// <summary>
        /// Counts consecutive failed attempts, which appear as "retry[n]" in the status text. A
        /// successful request sets it back to 0.
        /// </summary>
        private int _retry = 0;

        void Start()
        {
            StartCoroutine(StartShowNphPlashScreen());
        }
        [Beebyte.Obfuscator.SkipRename]
        private IEnumerator StartShowNphPlashScreen()
        {
           
            // InitGame runs on the frame after Start, not during it.
            yield return null;
            InitGame();
        }
        /// <summary>
        /// Must run before LoadServiceConfig. It clears BCConfig, then fills the language, URLs and
        /// flags that the config request and later steps read.
        /// </summary>
        void InitGame()
        {
            Debug.unityLogger.logEnabled = IsUnityLog;
            Application.runInBackground = true;
            Application.targetFrameRate = 60;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Debug.unityLogger.logEnabled = IsUnityLog;
            BCConfig.Api.Clear();
            BCConfig.Api.ServiceConfig = ConfigUrlType;
            BCCache.Api.Init();
            BCConfig.Api.ResourceConfigType = ResourceConfigType;
            BCConfig.Api.M_gameVersion = ServiceConfigVersion;
            BCConfig.Api.IsShowChangeLanguage=IsShowChangeLanguage;
            // A language saved in PlayerPrefs overrides DefaultLanguage. A missing or empty value
            // falls back to DefaultLanguage.
            string languageStored = PlayerPrefs.GetString("language");
            if (!string.IsNullOrEmpty(languageStored))
            {
                BCConfig.Api.M_Language = languageStored;
            }
            else
            {
                BCConfig.Api.M_Language = DefaultLanguage.ToString();
            }

            BCConfig.Api.ServiceConfigURL = ServiceConfigLink;
            BCConfig.Api.ServiceConfigURL_Release = ServiceConfigLink_Release;
            IsEmulator = false; 
            BCConfig.Api.IsEmulator = IsEmulator;
            BCConfig.Api.IsShowLoginFacebook = IsShowLoginFacebook;
            BCConfig.Api.IsShowSignUp = IsShowSignUp;
            BCConfig.Api.IsShowIap = IsShowIap;
            BCConfig.Api.IsShowQuickPlay = IsShowQuickPlay;
            BCConfig.Api.IsReview = IsReview;
            BCConfig.Api.IsPreloadPrefabs = IsPreloadPrefabs;
            BCConfig.Api.isFixScreenSize = IsFixScreenSize;

            if (BCConfig.Api.IsReview)
            {
                BCConfig.Api.IsShowGemIAP = false;
                BCConfig.Api.IsShowGoldIAP = true;
            }
            else
            {
                BCConfig.Api.IsShowGemIAP = true;
                BCConfig.Api.IsShowGoldIAP = true;
            }

            // The resource mode and shared UI reference are registered with the loaders before any
            // asset bundle is requested.
            BCResource.Api.RefManageUI = AtlasPrefferrence.gameObject;
            BCResource.Api.IsLocalResource = (Resource == EnumResourceType.Local);
            BaseLoader2.IsInternalResource = (Resource == EnumResourceType.Internal);
            BaseLoader2.HasStreamingAsset = HasStreamingAsset;
            BaseLoader2.EncryptFileName = EncryptAssetBundleName;
            if (ConfigUrlType == EnumConfigType.Online)
            {
                VersionText.text = $"v.{GameVersion}.{ServiceConfigVersion}";
            }
            else
            {
                VersionText.text = $"Beta v.{GameVersion}.{ServiceConfigVersion}";   
            }
            
            //check InitFirstAssetController status
            
            if (string.IsNullOrEmpty(InitFirstAssetController.Api.LocalUrlAsset2D))
            {
                // An empty local asset path stops startup here: the message box quits the
                // application when dismissed, and no config is requested.
                BCViewHelper.ShowMessageBoxStatic("Thiết bị gặp sự cố lưu trữ dữ liệu. Vui lòng restart lại thiết bị.",
                    this.transform, () => { Application.Quit(); });
                return;
            }

            LoadServiceConfig();
            return;

        }
        /// <summary>
        /// Requests the service config and passes a successful body to ParseServiceConfig. It runs
        /// again after network errors and when the config redirects to a different root URL.
        /// </summary>
        private void LoadServiceConfig()
        {
            // The status text and logo follow the language, and only the exact value "vn" picks
            // the Vietnamese ones.
            if (BCConfig.Api.M_Language == "vn")
            {
                // On the first attempt the text has no suffix. After two failures _retry is 2 and
                // the text ends with "retry[2]".
                DownloadStatus.SetDownloadStatus("Tải config từ máy chủ " + ((_retry > 0) ? "retry[" + _retry + "]" : string.Empty));
                LogoGame.sprite = vnTexture;

            }else
            {

                DownloadStatus.SetDownloadStatus("Loading config from server "+ ((_retry > 0) ? "retry[" + _retry + "]" : string.Empty));
                LogoGame.sprite = enTexture;
            }

            _isInitResourceCompleted = false;
            string osString = Utils.GetGameOS();
            string url = this.GetServiceConfigRootLink();
            BCConfig.Api.M_VersionCode = ServiceConfigVersion;
            // The query carries the version, OS, the emulator flag as 0 or 1, and the locale. The
            // value from Utils.GenerateFakeVersionForWeb is appended last.
            url =
                $"{url}?gameVersion={ServiceConfigVersion}&gameOS={osString}&emulator={(IsEmulator ? 1 : 0)}&language={LanguageManager.api.GetLocale()}&{Utils.GenerateFakeVersionForWeb()}";

            DebugX.Log("url:" + url);

            Loader.Post(url)
            .OnComplete((content, li) =>
            {
                 _retry = 0;
                 ParseServiceConfig(content);
            }).OnError((error, li) =>
            {
                // Each network error increments _retry and immediately starts a new request. There
                // is no delay and no upper limit.
                _retry++;

                    LoadServiceConfig();
            });
        }
        /// <summary>
        /// Turns the raw response into ServiceConfigData, or stops on an error or a redirect. Only
        /// when the config is accepted and CanPlayGame passes does it start InitResource.
        /// </summary>
        private void ParseServiceConfig(string content)
        {
            // The encryption check is remembered and later copied to
            // BCConfig.Api.isEncryptWebMessage.
            bool hasEncrypt = Utils.SimpleEncryptDecrypt.HasEncrypt(content);
            if (hasEncrypt)
            {
                content = Utils.SimpleEncryptDecrypt.Decrypt(content);
            }
            DebugX.Log("ServiceContent:: "+ content);
            string ErrorContent = "Lỗi config";
            // An empty body, even after decryption, shows error number 1 with the version, for
            // example "... 1 (version:999)", and goes no further.
            if (string.IsNullOrEmpty(content))
            {
                DebugX.LogError(this + ":ParseServiceConfig content is null !");

                string msg = ErrorContent + " 1";
                msg = msg + " (version:" + this.ServiceConfigVersion + ")";
                BCViewHelper.ShowMessageBoxStatic(msg,this.transform, () =>
                {
                    _retry++;
                    StartCoroutine("LoadServiceConfig");
                });
                
                return;
            }
            // The body must be JSON. A "code" of 1 is reported as error number 2, and any other
            // code falls through to parsing.
            var dict = Utils.JsonToDictionary(content);
            if (dict.ContainsKey("code"))
            {
                int code = Utils.Get<int>(dict,"code");
                if (code == 1)
                {
                    string msg = ErrorContent + " 2";
                    msg = msg + " (version:" + this.ServiceConfigVersion + ")";
                    BCViewHelper.ShowMessageBoxStatic(msg,this.transform, () =>
                    {
                        _retry++;
                        StartCoroutine("LoadServiceConfig");
                    });
                    return;
                }
            }

            // A different root URL is applied to every link field and both BCConfig URLs, then the
            // request restarts. Once the fetched URL matches the current one, the check falls
            // through, which ends the redirect chain.
            if (dict.ContainsKey("service_config_url"))
            {
                var serviceConfigRootLink = dict.Get<string>("service_config_url");
                if (serviceConfigRootLink != GetServiceConfigRootLink())
                {
                    SetServiceConfigURL(serviceConfigRootLink);
                    LoadServiceConfig();
                    return;
                }
            }

            // Reached only when there is no error and no redirect. Later steps read
            // ServiceConfigData from BCConfig.
            BCConfig.Api.ServiceConfigData = new ServiceConfigData().Parse(dict);
            
            BCConfig.Api.isEncryptWebMessage = hasEncrypt;
            
            // Maintenance and a forced update both end startup here, leaving a message box as the
            // only way forward.
            if (!CanPlayGame())
                return;
            StartCoroutine(InitResource());
        }
        /// <summary>
        /// Loads bundles and the atlas, then loads resources through a BCLoading component added to
        /// this object, frees unused assets and starts BCGameController. If AtlasUI is still null
        /// after InitAssetBundle, the coroutine ends there; when the downloaded atlas failed,
        /// ShowDownloadFail has already offered a retry.
        /// </summary>
        [Beebyte.Obfuscator.SkipRename]
        IEnumerator InitResource()
        {
            DebugX.LogError("Init assetbundle resource..........");
            // Passing false means the bundle update step always runs from this path.
            yield return StartCoroutine(InitAssetBundle(false));
            if (BCResource.Api.AtlasUI == null)
                yield break;

            DebugX.LogError("enter game..........");
            BCLoading bcLoading = this.gameObject.AddComponent<BCLoading>();


            DownloadStatus.SetDownloadStatus(BCConfig.Api.GetFirstLocalize("ID_GUI_EXCUTING_DATA"));
            DownloadStatus.SetDownloadProgress(0);

            yield return StartCoroutine(bcLoading.LoadResources((process) => { DownloadStatus.SetDownloadProgress(process); }));
            // Unused assets are released and garbage is collected after loading, before the game
            // controller starts.
            yield return Resources.UnloadUnusedAssets();
            System.GC.Collect();
            BCGameController.Api.Init();

        }
        /// <summary>
        /// For non-local resources, it initializes BCResource from the config's AssetBundleUrl and
        /// updates bundles unless hasInitFirstAssetBundle is set. It then loads the "AtlasUI"
        /// prefab and instantiates it as "_AtlasUI". For Local, the existing AtlasPrefferrence
        /// reference is used instead. Progress is set to 1 at the end unless the atlas failed.
        /// </summary>
        [Beebyte.Obfuscator.SkipRename]
        IEnumerator InitAssetBundle(bool hasInitFirstAssetBundle)
        {
            // Dynamic links are initialized on every call, including retries from
            // ShowDownloadFail.
            FirebaseDynamicLinks.Api.Init();
            if(Resource != EnumResourceType.Local)
            {
                ServiceConfigData serverConfig = BCConfig.Api.ServiceConfigData;

                bool hasChange = false;

                // The first callback reports whether the bundle set changed, and UpdateAssetBundle
                // uses that value. Bundle errors only update the status text and do not stop the
                // coroutine.
                yield return StartCoroutine(BCResource.Api.Init(serverConfig.AssetBundleUrl, (change) =>
                {
                    hasChange = change;
                }, (assetBundle, errorStr) =>
                {
                    DownloadStatus.SetErrorStatus(errorStr);
                }));

                if (!hasInitFirstAssetBundle)
                {
                    DownloadStatus.SetDownloadStatus(BCConfig.Api.GetFirstLocalize("ID_GUI_UPDATING_DATA"));
                    yield return StartCoroutine(BCResource.Api.UpdateAssetBundle(hasChange, (assetName, childLoaded, child)=>{
                    DownloadStatus.SetDownloadProgress(childLoaded / child);
                    }, (assetName, errorStr) =>
                    {
                        DownloadStatus.SetErrorStatus(assetName + " :: " + errorStr);
                    }));
                }


                DownloadStatus.SetDownloadStatus(BCConfig.Api.GetFirstLocalize("ID_GUI_INITING_DATA"));
                //propcess link assetbundle......
                GameObject atlasPrefab = null;
                yield return
                    StartCoroutine(BCResource.Api.LoadAtlas("AtlasUI", prefab => { atlasPrefab = prefab; }));
                if (atlasPrefab == null)
                {
                    ShowDownloadFail();
                    yield break;
                }
                // The instance is stored in BCResource.Api.AtlasUI, which InitResource checks, and
                // in AtlasPrefferrence.objectReference. It is kept across scene loads.
                GameObject atlasGo = Instantiate(atlasPrefab);
                atlasGo.name = "_AtlasUI";
                atlasGo.transform.localPosition = Vector3.zero;
                atlasGo.transform.localScale = Vector3.one;
                BCResource.Api.AtlasUI = atlasGo;
                AtlasPrefferrence.objectReference = atlasGo;
                DontDestroyOnLoad(atlasGo);
            }
            else
            {
                BCResource.Api.AtlasUI = this.AtlasPrefferrence.objectReference;
            }
            DownloadStatus.SetDownloadProgress(1f);

        }

        private void OnSpeedDownload(float speed)
        {
            DownloadStatus.SetSpeedDownload(speed);
        }

        /// <summary>
        /// Points all three links and both BCConfig URLs at one URL, so GetServiceConfigRootLink
        /// returns it whatever ConfigUrlType is. ParseServiceConfig calls this to follow a
        /// redirect.
        /// </summary>
        public void SetServiceConfigURL(string url)
        {
            ServiceConfigLink_Release = url;
            BCConfig.Api.ServiceConfigURL_Release = url;
            ServiceConfigLink_Egt = url;
            ServiceConfigLink = url;
            BCConfig.Api.ServiceConfigURL = url;
        }

        private string GetServiceConfigRootLink()
        {
            string url = ServiceConfigLink;
            if (ConfigUrlType == EnumConfigType.Online)
            {
                url = ServiceConfigLink_Release;
            }
            else if (ConfigUrlType == EnumConfigType.EGT)
            {
                url = ServiceConfigLink_Egt;
            }

            return url;
        }
        

        /// <summary>
        /// Maintenance is checked before a forced update, so when both are set only the maintenance
        /// box appears.
        /// </summary>
        bool CanPlayGame()
        {
            if (ProcessServerMaintenance())
                return false;
            if (ProcessUpdateGame())
                return false;
            return true;
        }

        bool ProcessServerMaintenance()
        {
            // When not in maintenance this returns false and shows nothing. Otherwise the server's
            // message box quits the application when dismissed.
            if (!BCConfig.Api.ServiceConfigData.IsMaintainServer)
                return false;

            string msg = BCConfig.Api.ServiceConfigData.MessageMaintain;
            BCViewHelper.ShowMessageBoxStatic(msg, CanvasTranform, () =>
            {
                Application.Quit();
            });
            return true;
        }

        bool ProcessUpdateGame()
        {
            // The forced-update box opens forceUpdateGameUrl when dismissed, and startup does not
            // continue.
            if (!BCConfig.Api.ServiceConfigData.forceUpdateGame)
                return false;
            string msg = BCConfig.Api.ServiceConfigData.forceUpdateGameMessage;
            BCViewHelper.ShowMessageBoxStatic(msg, CanvasTranform, () =>
            {
                Application.OpenURL(BCConfig.Api.ServiceConfigData.forceUpdateGameUrl);
            });
            return true;
        }



        void SetDownloadStatus(float sizeLoaded, float totalSize)
        {
            DownloadStatus.SetDownloadStatus("Tải dữ liệu từ máy chủ: " + (sizeLoaded / 1024 / 1024).ToString("0.00") + "/" + (totalSize / 1024 / 1024).ToString("0.00") + "M");
        }

        void SetExtractFileStatus(float fileExtracted, float files)
        {
            DownloadStatus.SetExtractStatus("Giải nén: " + (int)fileExtracted + "/" + (int)files);
        }


        /// <summary>
        /// When dismissed, it clears the error status and reruns the whole InitResource, including
        /// bundle init, update and atlas loading.
        /// </summary>
        void ShowDownloadFail()
        {
            
            BCViewHelper.ShowMessageBoxStatic("Khởi tạo dữ liệu thất bại. Vui lòng tải lại dữ liệu!", transform, () =>
            {
                DownloadStatus.SetErrorStatus(string.Empty, true);

                StartCoroutine(InitResource());
            });
        }
    }

    
}
