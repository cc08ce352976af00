/*
 * Runs the lobby screen. Awake sets up the center and bottom buttons from cached config data,
 * gives each BtnFeatures entry OnClickFeature as its click action, then shows events, starts the
 * tutorial and loads in-game resources. OnClickFeature maps a feature value to a handler that
 * opens a popup, a view through BCGameController, a battle, a demo or a minigame. Minigames load a
 * DLL asset into a CLRSharp environment, then load and instantiate a prefab, then construct the
 * named type and call its Init with the instance. OnEnable and OnDisable set the game state and
 * register this view with the PK controller while it is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Math  = System.Math;
using OperatingSystem = System.OperatingSystem;

namespace Studio.BC
{
	public class BCCentralView : BaseView
	{
		public List<BCButtonFeature> BtnFeatures;
		/// <summary>
		/// Indexed by button ID from the config data, and by the fixed positions 17, 18 and 19, so
		/// the order of the list in the scene must match those IDs.
		/// </summary>
		public List<BCCentralButtonController> ButtonControllers;
		public BCPlayerInfoView PlayerInfo;
		public BCChargeBarView ChargeGold;
		public BCChargeBarView ChargeDiamond;
		public BCChargeBarView ChargeTicket;
		public BCChargeBarView ChargeMedal;
		public BCAdsController AdsButton;
		/// <summary>
		/// Needs a child named Text with a Text component, which ShowPlayableTime looks up.
		/// </summary>
		public GameObject PlayableTime;
		/// <summary>
		/// Shown only when BCConfig.Api.IsReview is set.
		/// </summary>
		public GameObject Warning;
		protected override void Awake()
		{
			// Only enabled center entries push their data into the controller at index ID;
			// disabled ones leave that controller as it is in the scene. Every ID must be a valid
			// index into ButtonControllers.
			for (int i = 0; i < BCCache.Api.DataConfig.CenterButtonViewDatas.Count; i++)
			{
				BCCentralViewData centralView = BCCache.Api.DataConfig.CenterButtonViewDatas[i];
				if (centralView.IsEnable){
					ButtonControllers[centralView.ID].SetUpCenterButtonData(centralView);
				}
			}
			// Each bottom entry turns its button on or off, so a disabled entry hides its button.
			foreach (var centralData in BCCache.Api.DataConfig.BottomButtonViewDatas.Values){
				ButtonControllers[centralData.ID].gameObject.SetActive(centralData.IsEnable);
			}
			BCNotifyController.Api.EnableAllNotify();

			foreach (var feature in BtnFeatures)
			{
				feature.OnClickAction = OnClickFeature;
			}
			// Marks the view as not preloading and reports completion right here in Awake.
			IsPreload = false;
			OnPreloadComplete();
			
			Warning.SetActive(BCConfig.Api.IsReview);
			
			if (BCConfig.Api.ResourceConfigType == EnumResourceConfigType.Local)
			{
				// BCCode is added only when resources come from local config.
				gameObject.AddComponent<BCCode>();
			}

			BCGameController.Api.ShowEvents();

			// The button at index 18 is visible only when an EGT URL is configured.
			ButtonControllers[18].gameObject.SetActive(!string.IsNullOrEmpty(BCConfig.Api.EGTUrl));
			
			
			if (BCConfig.Api.isShowRandomTutorial)
			{
				BCRandomTutorialController.Api.StartTutorial();
			}
			
			BCViewHelper.Api.IngameLoadingResource();
		}
		
		/// <summary>
		/// Each time the lobby becomes active, it hides loading, plays the lobby music and sets the
		/// game state: TOURNAMENT when the tournament controller is initialized, otherwise LOBBY.
		/// </summary>
		protected override void OnEnable()
		{
			BCViewHelper.Api.HideLoading();
			BCSound.Api.PlayMusic("Lobby");
			if (BCTournamentController.Api.IsInit())
			{
				BCConfig.Api.GameState = GAME_STATE.TOURNAMENT;	
			}
			else
			{
				BCConfig.Api.GameState = GAME_STATE.LOBBY;
			}
			
			// The PK controller may be absent. When it exists, it holds this view while the view
			// is enabled, and OnDisable clears the reference again.
			if (BCPKController.Api != null)
			{
				BCPKController.Api.CentralView = this;
				BCPKController.Api.ShowPKButton();
			}
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
			if (BCPKController.Api != null)
			{
				BCPKController.Api.CentralView = null;
			}
		}

		/// <summary>
		/// Shows the raw number passed in, with no time formatting; the child lookup runs on every
		/// call.
		/// </summary>
		public void ShowPlayableTime(long playTime)
		{
			PlayableTime.SetActive(true);
			Text txtTime = PlayableTime.transform.Find("Text").GetComponent<Text>();
			txtTime.text = playTime.ToString();
		}

		private void OnClickFeature(BCButtonFeature btn)
		{
			// Clicks are ignored in any battle state except tournament.
			if (BCConfig.Api.AllBattleGameState() && !BCConfig.Api.TournamentGameState()) return;
			switch (btn.Feature)
			{
				case EnumFeature.None:
					break;
				case EnumFeature.Inventory:
					OnInventoryButtonClick();
					break;
				case EnumFeature.Quest:
					OnQuestButtonClick();
					break;
				case EnumFeature.Mail:
					OnMailButtonClick();
					break;
				case EnumFeature.Friend:
					OnFriendButtonClick();
					break;
				case EnumFeature.Event:
					OnEventButtonClick();
					break;
				case EnumFeature.LeaderBoard:
					OnLeaderBoardButtonClick();
					break;
				case EnumFeature.Weapon:
					OnWeaponButtonClick();
					break;
				case EnumFeature.Charge:
					OnChargeButtonClick();
					break;
				case EnumFeature.Shop:
					OnShopButtonClick();
					break;
				case EnumFeature.Setting:
					OnSettingButtonClick();
					break;
				case EnumFeature.Help:
					OnHelpButtonClick();
					break;
				case EnumFeature.Gift:
					OnGiftButtonClick();
					break;
				case EnumFeature.BanCa:
					OnBanCaButtonClick();
					break;
				case EnumFeature.ThachDau:
					OnThachDauButtonClick();
					break;
				case EnumFeature.MiniGame:
					OnMiniGameButtonClick();
					break;
				case EnumFeature.ShowUserInfo:
					OnShowUserButtonClick();
					break;
				case EnumFeature.CardPuzzle:
					OnShowCardPuzzleTrade();
					break;
				case EnumFeature.FacebookFanpage:
					OnShowFacebookFanpage();
					break;
				case EnumFeature.EGT:
					OnShowEGT();
					break;
				case EnumFeature.TreasureWheel:
					OnShowTreasureWheel();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Shows loading, then waits for the DLL text asset at MGName/MGName and loads its bytes as
		/// a module. It then waits for the prefab at MGName/prefabs/MGName.
		/// </summary>
		private IEnumerator LoadMG()
		{
			BCViewHelper.Api.ShowLoading();
            
			TextAsset dllLoader = null;
			// The callback stores the asset in a local, and the yield waits for the loader
			// coroutine to finish before the asset is used.
			yield return BCResource.Api.LoadMGS( BCConfig.Api.MGName + "/" + BCConfig.Api.MGName, BCConfig.Api.MGName, (resultTextAsset) =>
			{
				dllLoader = resultTextAsset;
			});
            
			var env = new CLRSharp.CLRSharp_Environment(new CLRLogger());
			var msDll = new System.IO.MemoryStream(dllLoader.bytes);
			// The module must be loaded before env.GetType can find the minigame type below.
			env.LoadModule(msDll);
            
			GameObject prefabLoader = null;
			yield return BCResource.Api.LoadMGPrefab( BCConfig.Api.MGName + "/prefabs/" + BCConfig.Api.MGName, BCConfig.Api.MGName, (goResult) =>
			{
				prefabLoader = goResult;
			});
            
            
            
			// The instance is shown in the popup before the script object is created, so Init gets
			// an object that is already displayed.
			GameObject go = GameObject.Instantiate(prefabLoader);
			if (go != null)
			{
				go.name = prefabLoader.name;
				BCViewHelper.Api.Popup.Show(go);
			}

			var context = new CLRSharp.ThreadContext(env);

			// The script type is found by the same MGName string and created through its
			// parameterless constructor. It is then initialized by Init(GameObject, string) with
			// the instance and the name.
			CLRSharp.ICLRType wantType = env.GetType(BCConfig.Api.MGName);
			CLRSharp.IMethod methodctor = wantType.GetMethod(".ctor", CLRSharp.MethodParamList.constEmpty());
			object typeObj = methodctor.Invoke(context, null);
            
			CLRSharp.MethodParamList initParams = CLRSharp.MethodParamList.Make(env.GetType(typeof(GameObject)), env.GetType(typeof(string)));
			CLRSharp.IMethod initMethod = wantType.GetMethod("Init", initParams);
			initMethod.Invoke(context, typeObj, new object[] { go, BCConfig.Api.MGName });
            
			// Loading is hidden only after Init returns.
			BCViewHelper.Api.HideLoading();
		}
		
		private IEnumerator LoadDLL()
		{
			BCViewHelper.Api.ShowLoading();
            
			TextAsset dllLoader = null;
			yield return BCResource.Api.LoadMGS("dllDir", "dllName", (resultTextAsset) =>
			{
				dllLoader = resultTextAsset;
			});
            
			var env = new CLRSharp.CLRSharp_Environment(new CLRLogger());
			var msDll = new System.IO.MemoryStream(dllLoader.bytes);
			env.LoadModule(msDll);
            
			GameObject prefabLoader = null;
			yield return BCResource.Api.LoadMGPrefab("prefabDir", "prefabName", (goResult) =>
			{
				prefabLoader = goResult;
			}) ;
            
           
            
			GameObject go = GameObject.Instantiate(prefabLoader);
			if (go != null)
			{
				go.name = prefabLoader.name;
			}
                    
			var context = new CLRSharp.ThreadContext(env);

			CLRSharp.ICLRType wantType = env.GetType(BCConfig.Api.MGName);
			CLRSharp.IMethod methodctor = wantType.GetMethod(".ctor", CLRSharp.MethodParamList.constEmpty());
			object typeObj = methodctor.Invoke(context, null);
                    
			CLRSharp.MethodParamList initParams = CLRSharp.MethodParamList.Make(env.GetType(typeof(GameObject)),
				env.GetType(typeof(string)));
			CLRSharp.IMethod initMethod = wantType.GetMethod("YourInitMethod", initParams);
			initMethod.Invoke(context, typeObj, new object[] { go, BCConfig.Api.MGName });
		}

		#region funciton

		private void OnBanCaButtonClick()
		{
			// The battle starts only if the block check passes and the player's gold covers the
			// Money of the active gun's first bullet multiple. With 500 gold and a first cost of
			// 1000, the player gets a confirm box instead: accepting opens the diamond gem view
			// and cancelling does nothing.
			BCConfig.Api.CheckBlockFromAllBattleAndMinigame(GAME_STATE.BATTLE, 
				()=>
				{
					BCViewHelper.Api.ShowLoading();
					if (BCModel.Api.Player.InfoBase.Gold >=
						BCCache.Api.DataConfig.Skins
							.GetGunBaseOnGunID(BCModel.Api.Player.InfoBase.Active_Gun).BulletMultiple[0].Money)
					{
						BCConfig.Api.GameState = GAME_STATE.BATTLE;
						BCViewHelper.Api.ShowBattle(true, null, "Central");
					}
					else
					{
						BCViewHelper.Api.HideLoading();
						BCViewHelper.Api.ShowConfirmBox(LanguageManager.api.GetKey("ID_GUI_BATTLE_NOT_ENOUGH_MONEY"),
							() =>
							{
								BCGameController.Api.ShowGemView(EnumChargeUnit.Diamond);
							},
							() =>
							{
							});
					}
				},false);
		}

		private void OnThachDauButtonClick()
		{
			BCSound.Api.PlaySound("button3");
			// Opens NonBattleView and passes it the cached NonBattleDatas once the popup object
			// exists.
			BCViewHelper.Api.Popup.Show("NonBattleView",
				(go) =>
				{
					var nonBattleView = go.GetComponent<NonBattleView>();
					nonBattleView.SetData(BCCache.Api.DataConfig.NonBattleDatas);
				});
		}

		private void OnMiniGameButtonClick()
		{
			BCSound.Api.PlaySound("button3");
			BCConfig.Api.CheckBlockFromAllBattleAndMinigame(GAME_STATE.MINIGAME, () =>
			{
				// The coroutine is started by its string name, so this string must match the
				// LoadMG method name.
				StartCoroutine("LoadMG");
			}, false);
		}

		private void OnGiftButtonClick()
		{
			AdsButton.ShowAds();
		}

		private void OnChargeButtonClick()
		{
			BCSound.Api.PlaySound("button3");
			BCGameController.Api.ShowGemView(EnumChargeUnit.Diamond);
		}

		private void OnWeaponButtonClick()
		{
			// Switching to demo only when not already in demo state keeps the demo battle from
			// being opened twice.
			if (!BCConfig.Api.DemoGameState())
			{
				BCConfig.Api.GameState = GAME_STATE.DEMO;
				BCViewHelper.Api.ShowBattleDemo(true, null, "Central");
			}
		}

		private void OnMailButtonClick()
		{
			BCSound.Api.PlaySound("button3");
			// The mail view gets the world position of the player info panel.
			BCGameController.Api.ShowMailView(PlayerInfo.gameObject.transform.position);
		}

		private void OnQuestButtonClick()
		{
			// Opens the user info view on its quest tab; OnShowUserButtonClick opens the same view
			// on the user info tab.
			BCViewHelper.Api.Popup.Show("UserInfoFullView", (go) =>
			{
				var fullView = go.GetComponent<BCUserInfoFullView>();
				if (fullView != null)
				{
					fullView.OpenFeature( EnumFeature.UserInfoQuest);
				}
			});
		}

		private void OnFriendButtonClick()
		{
			BCSound.Api.PlaySound("button3");
			BCGameController.Api.ShowFriend();
		}

		private void OnSettingButtonClick()
		{
			BCSound.Api.PlaySound("button3");
			BCViewHelper.Api.Popup.Show("SettingView");
		}

		private void OnEventButtonClick()
		{
			BCSound.Api.PlaySound("button3");
			BCGameController.Api.ShowEvents();
		}

		private void OnInventoryButtonClick()
		{
			BCViewHelper.Api.Popup.Show("InventoryView");
		}

		private void OnLeaderBoardButtonClick()
		{
			BCSound.Api.PlaySound("button3");
			BCGameController.Api.ShowLeaderBoard(EnumLeaderboardType.Level);
		}

		private void OnShopButtonClick()
		{
			BCViewHelper.Api.Popup.Show("ShopView");
		}

		private void OnHelpButtonClick()
		{
			BCSound.Api.PlaySound("button3");
			BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CSKH"));
		}

		private void OnShowUserButtonClick()
		{
			BCViewHelper.Api.Popup.Show("UserInfoFullView", (go) =>
			{
				var fullView = go.GetComponent<BCUserInfoFullView>();
				if (fullView != null)
				{
					fullView.OpenFeature( EnumFeature.UserInfo);
				}
			});
		}

		public void ShowCardPuzzleButton(bool isActive)
		{
			// Index 17 is checked for bounds and null, so a shorter list or an empty slot makes
			// the call do nothing.
			if (ButtonControllers.Count > 17 && ButtonControllers[17] != null)
			{
				ButtonControllers[17].gameObject.SetActive(isActive);
			}
		}


		
		public void ShowTreasureWheelButton(bool isActive)
		{
			// The same guarded toggle as ShowCardPuzzleButton, for index 19.
			if (ButtonControllers.Count > 19 && ButtonControllers[19] != null)
			{
				ButtonControllers[19].gameObject.SetActive(isActive);
			}
		}

		private void OnShowCardPuzzleTrade()
		{
			BCGameService.Api.InventoryUseItem(85, 1, EnumItemType.Consumable, response =>
			{

			});
		}

		private void OnShowFacebookFanpage()
		{
			// Opens the fanpage only when a URL is configured.
			if (!string.IsNullOrEmpty(BCConfig.Api.FacebookFanpageUrl))
			{
				Application.OpenURL(BCConfig.Api.FacebookFanpageUrl);
			}
		}
		
		private void OnShowEGT()
		{
			BCGameController.Api.ShowEGTView(EnumChargeUnit.None);
		}
		
		/// <summary>
		/// Sends GET_MINI_GAME_INFO with uid, serverId and mini_game_type 3. The treasure wheel
		/// module and prefab are then loaded, and the minigame is initialized with the server
		/// response.
		/// </summary>
		private void OnShowTreasureWheel()
		{
			BCGameService.Api.SendWebRequest(response =>
			{
				BCViewHelper.Api.HideLoading();
				DebugX.Log(MinigameType.mgtreasurewheel.ToString());
                    // The prefab load starts inside the DLL callback, after the module is loaded,
                    // so the type exists in env when the prefab callback constructs it.
                    StartCoroutine(BCResource.Api.LoadMGS( BCConfig.Api.MGName + "/" + MinigameType.mgtreasurewheel.ToString(), MinigameType.mgtreasurewheel.ToString(), (resultTextAsset) =>
                    {
	                    DebugX.Log("Success");
                        
                        var env = new CLRSharp.CLRSharp_Environment(new CLRLogger());
                        var msDll = new System.IO.MemoryStream(resultTextAsset.bytes);
                        env.LoadModule(msDll);
                        
                        StartCoroutine(BCResource.Api.LoadMGPrefab( BCConfig.Api.MGName + "/prefabs/" + MinigameType.mgtreasurewheel.ToString(), MinigameType.mgtreasurewheel.ToString(), (goResult) =>
	                    {
                            
                            GameObject go = GameObject.Instantiate(goResult);
                            // Nothing is constructed or initialized when instantiation gives null.
                            if (go != null)
                            {
                                go.name = goResult.name;
                                BCViewHelper.Api.Popup.Show(go);

                                var context = new CLRSharp.ThreadContext(env);

                                CLRSharp.ICLRType wantType = env.GetType(MinigameType.mgtreasurewheel.ToString());
                                CLRSharp.IMethod methodctor = wantType.GetMethod(".ctor", CLRSharp.MethodParamList.constEmpty());
                                object typeObj = methodctor.Invoke(context, null);
                                
                                // Unlike LoadMG, this type's Init takes (GameObject,
                                // Dictionary<string, object>) and receives the server response
                                // instead of the name.
                                CLRSharp.MethodParamList initParams = CLRSharp.MethodParamList.Make(env.GetType(typeof(GameObject)), env.GetType(typeof(Dictionary<string, object>)));
                                CLRSharp.IMethod initMethod = wantType.GetMethod("Init", initParams);
                                initMethod.Invoke(context, typeObj, new object[] { go, response});
                            }
	                    }));
				
                        
	                    }));
			}, response =>
			{
				// Failure callback: hides loading and shows the message text from the response.
				DebugX.Log("Failed");
				BCViewHelper.Api.HideLoading();
				var error = Utils.Get<string>(response, "message");
				BCViewHelper.Api.ShowMessageBox(error);
			}, "GET_MINI_GAME_INFO", 
			"uid", BCModel.Api.AccountInfo.UserId, 
			"serverId", BCModel.Api.AccountInfo.CurrentServer.Id,
			"mini_game_type", 3);
		}
		#endregion
	}

	/// <summary>
	/// One button entry parsed from config; its ID is the index into ButtonControllers.
	/// </summary>
	public class BCCentralViewData
	{
		public int ID;
		public bool IsEnable;
		public string Name;
		public string Asset2d;
		public string IconName;
		public string Localize;
		public Vector2 Size;
		public int Pos;
		public int FeatureID;
		public List<int> NotifyIDs;
		public int LimitFunctionID;

		/// <summary>
		/// Fills this object from a dictionary and returns it, so the call can be chained onto
		/// construction. IsEnable is true only for the value 1. asset2d and IconName are read only
		/// when their keys exist; otherwise those fields stay null.
		/// </summary>
		public BCCentralViewData Parse(Dictionary<string, object> data)
		{
			ID = data.Get<int>("ID");
			IsEnable = data.Get<int>("IsEnable") == 1;
			Name = data.Get<string>("Name");
			if (data.ContainsKey("asset2d"))
				Asset2d = data.Get<string>("asset2d");
			if(data.ContainsKey("IconName"))
				IconName = data.Get<string>("IconName");
			Localize = data.Get<string>("loc_id");
			// size is stored as a string and converted to a Vector2.
			Size = Utils.ToVector2(data.Get<string>("size"));
			Pos = data.Get<int>("position");
			FeatureID = data.Get<int>("FeatureID");
			// NotifyIDs is always a new list, left empty when the NotifyIDs entry comes back null;
			// each element is converted to int.
			NotifyIDs = new List<int>();
			List<object> idsString = data.Get<List<object>>("NotifyIDs");
			if (idsString != null)
			{
				foreach (var idString in idsString)
				{
					NotifyIDs.Add(idString.ToInt());
				}
			}
			LimitFunctionID = data.Get<int>("LimitFunctionID");
			return this;
		}
	}
}
