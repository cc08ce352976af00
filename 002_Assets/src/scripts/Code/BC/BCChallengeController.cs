/*
 * Connects the client to a separate challenge game server and routes that server's replies into
 * the battle and view layers. Enter asks the main game service for connection details, Init
 * registers OnServerResponse and OnServerDisconnect and logs in, and the GET_USER_INFO reply
 * finishes the login and runs the callback saved by Enter. The Cmd and Send methods push requests
 * through BCExternalService, and OnServerResponse dispatches each reply by command name, passing
 * unknown ones to BCBattleController. Leave, which also runs after the disconnect message, resets
 * the lobby state and destroys the controller, so the next read of Api builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Sfs2X;
using Sfs2X.Util;
using UnityEngine;
using Studio;
using Studio.Socket;
using Color = UnityEngine.Color;
using Debug = UnityEngine.Debug;


namespace Studio.BC
{
    public class BCChallengeController : MonoBehaviour
    {
        /// <summary>
        /// Single shared instance, created on demand by Api.
        /// </summary>
        private static BCChallengeController _api;
        
        /// <summary>
        /// Lazily creates a GameObject that survives scene loads and carries the controller. After
        /// Leave destroys it, Unity's overloaded null check makes _api compare equal to null, so
        /// the next read builds a fresh instance.
        /// </summary>
        public static BCChallengeController Api
        {
            get
            {
                if (_api == null)
                {
                    GameObject go = new GameObject("_ChallengeController");
                    _api = go.AddComponent<BCChallengeController>();
                    DontDestroyOnLoad(go);
                }
                return _api;
            }
        }
        
        private Dictionary<string, object> roomData;
        private Dictionary<string, object> loginData;
        /// <summary>
        /// Id of the challenge being entered, set by CmdEnterChallenge and sent by CmdQuickBuy; it
        /// stays 0 until a challenge is entered.
        /// </summary>
        private int _challengeId = 0;
        /// <summary>
        /// Battle id taken from CHALLENGE_ROOM_INFO replies that carry battle_id.
        /// </summary>
        private int _challengeBattleId = 0;
        private bool _isChallengeEnd = false;
        /// <summary>
        /// Callback saved by Enter. It runs when the server confirms login with GET_USER_INFO, or
        /// at once if already connected.
        /// </summary>
        private Action onCompleteAction;

        /// <summary>
        /// True from Init until Leave, so Enter can skip a second connection.
        /// </summary>
        private bool isInited = false;
        /// <summary>
        /// Run when the server answers CHALLENGE_USER_QUIT_BATTLE; QuitBattleChallenge sets it.
        /// </summary>
        public Action OnQuitComplete;

        /// <summary>
        /// Each call replaces the saved callback, so only the latest caller's action runs when
        /// login completes.
        /// </summary>
        public void Enter(Action onCompleteAction = null)
        {
            this.onCompleteAction = onCompleteAction;
            if (isInited)
            {
                onCompleteAction?.Invoke();
                return;
            }
            
            // GET LIST CHALLENGE
            BCViewHelper.Api.ShowLoading();
            // The reply's serverData dictionary supplies the address, port, zone and server id
            // that Init uses to log in to the challenge server.
            BCGameService.Api.GetListChallenge((response) =>
            {
                ExternalConnectionData data = new ExternalConnectionData(Utils.Get<Dictionary<string, object>>(response, "serverData"));
                Init(data);
            });
        }
        
        /// <summary>
        /// isInited is set before the login reply arrives, so an Enter made while connecting runs
        /// its callback at once instead of opening a second connection.
        /// </summary>
        private void Init(ExternalConnectionData data)
        {
            isInited = true;
            // The handlers are registered before LoginRaw so that the login reply and any
            // disconnect reach this controller.
            BCExternalService.Api.Init(OnServerResponse, OnServerDisconnect);
            BCViewHelper.Api.ShowLoading();
            BCExternalService.Api.LoginRaw(data.ip, data.port, data.zone, data.serverId);
        }

        /// <summary>
        /// Every reply is first checked for a non-zero ec. On error the loading overlay is hidden,
        /// the localized text for es is shown, and the command-specific handling is skipped.
        /// </summary>
        private void OnServerResponse(string cmd, Dictionary<string, object> data, Action<Dictionary<string, object>> onCallComplete)
        {
            int ec = Utils.Get<int>(data, "ec");
            if (ec != 0)
            {
                string es = Utils.Get<string>(data, "es");
                BCViewHelper.Api.HideLoading();
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey(es));
                return;
            }

            switch (cmd)
            {
                // connect success
                case "GET_USER_INFO":
                    // Passes the login reply to ChangeSecretKeys, marks the lobby as in challenge
                    // and reports the join to the game service; Leave passes the same argument to
                    // ExtendServerLeft.
                    BCExternalService.Api.ChangeSecretKeys(data);
                    BCConfig.Api.LobbyState = GAME_STATE.CHALLENGE;
                    BCGameService.Api.ExtendServerJoined(2);
                    onCompleteAction?.Invoke();
                    break;
                
                // get list challenge
                case "GET_LIST_CHALLENGE":
                    // The loading overlay is hidden only once the popup exists and carries a
                    // BCChallengeView.
                    BCViewHelper.Api.Popup.Show("ChallengeView", (go) =>
                    {
                        var view = go.GetComponent<BCChallengeView>();
                        if (view != null)
                        {
                            ChallengeActiveData challengeData = new ChallengeActiveData(data);
                            view.SetData(challengeData);
                            BCViewHelper.Api.HideLoading();
                        }
                    });
                    break;
                
                //login game challenge
                 case "LOGIN_BATTLE":
                    // Battle data and the battle view are prepared before the login data is
                    // applied. battle_point and num_buy are optional fields and are applied only
                    // when present.
                    BCConfig.Api.GameBattleData.SetUpBattleData();
                    BCBattleController.Api.BattleView.InitBattle();
                    BCBattleController.Api.LoginBattle(data);
                    if (data.ContainsKey("battle_point"))
                    {
                        var battlePoint = Utils.Get<long>(data, "battle_point");
                        BCBattleController.Api.ChangeBattlePoint(battlePoint);
                    }
                    if (data.ContainsKey("num_buy"))
                    {
                        int numBuy = Utils.Get<int>(data, "num_buy");
                        BCConfig.Api.M_ChallengeQuickBuyNumber = numBuy;
                    }
                    BCViewHelper.Api.HideLoading();
                    break;
                
                case "CHALLENGE_ROOM_INFO":
                    // battle_id is optional; without it the previous battle id is kept.
                    BCBattleController.Api.ChallengeRoomInfo(data);
                    if (data.ContainsKey("battle_id"))
                    {
                        _challengeBattleId = Utils.Get<int>(data, "battle_id");
                    } 
                    break;
            
                case "CHALLENGE_USER_FIRE":
                    BCBattleController.Api.UserFireResponse(data);
                    break;
                
                case "CHALLENGE_USER_FIRE_SKILL":
                    SkillController.Api.FireSkillResponse(data);
                    break;
            
                case "CHALLENGE_USER_CATCH_FISH":
                    BCBattleController.Api.CatchFishResponse(data);
                    break;
                
                case "CHALLENGE_USER_CATCH_SPECIAL_FISH":
                    BCBattleController.Api.CatchSpecialFishResponse(data);
                    break;
                
                case "CHALLENGE_USE_SKILL_CATCH_FISH":
                    BCBattleController.Api.SkillCatchFishResponse(data);
                    break; 
                
                case "CHALLENGE_UPDATE_RESOURCE":
                    BCBattleController.Api.UpdateUserResourceResponse(data);
                    break;
                
                
                case "CHALLENGE_BATTLE_END":
                    // The end view's button runs Leave, which disconnects and destroys this
                    // controller.
                    BCViewHelper.Api.PopupNotify.Show("EndChallengeView", (go) => {
                        EndChallengeView view = go.GetComponent<EndChallengeView>();
                        int rank = Utils.Get<int>(data, "rank");
                        long battlePoint = Utils.Get<long>(data, "battle_point");
                        view.InitEndChallengeView(battlePoint, rank, () =>
                        {
                            _isChallengeEnd = false;
                            Leave();
                        });
                        BCViewHelper.Api.HideLoading();
                    });
                    break;
                
                //update get quick buy
                case "CHALLENGE_QUICK_BUY":
                    if (data.ContainsKey("battle_gold"))
                    {
                        var battleGold = Utils.Get<long>(data, "battle_gold");
                        BCBattleController.Api.UpdateMyselfGold(battleGold);
                    }
                    if (data.ContainsKey("num_buy"))
                    {
                        int numBuy = Utils.Get<int>(data, "num_buy");
                        BCConfig.Api.M_ChallengeQuickBuyNumber = numBuy;
                    }
                    break;
                //update room info
                case "CHALLENGE_BATTLE_INFO":
                    // Uses the same handler as CHALLENGE_ROOM_INFO, but the battle id is not
                    // updated here.
                    BCBattleController.Api.ChallengeRoomInfo(data);
                    break;
                
                //send chat
                case "CHALLENGE_USER_CHAT":
                    BCBattleController.Api.ShowChatBox(data);
                    break;
                
                //quit battle
                case "CHALLENGE_USER_QUIT_BATTLE":
                    // Runs the callback set by the latest QuitBattleChallenge; nothing happens if
                    // none was set.
                    OnQuitComplete?.Invoke();
                    break;
                
                default:
                    // Replies with other command names go to the battle controller's own handler,
                    // along with the request's completion callback, when a battle controller
                    // exists.
                    if (BCBattleController.Api != null)
                    {
                        BCBattleController.Api.OnServerResponse(cmd, data, onCallComplete);
                    }
                    break;
            }
        }

        public int GetChallengeID()
        {
            return _challengeId;
        }

        public int GetChallengeBattleID()
        {
            return _challengeBattleId;
        }
        
        /// <summary>
        /// Handles a dropped connection. It resets game and lobby state, tears down the battle view
        /// only if a battle controller exists, then shows a localized message whose dismissal runs
        /// Leave. The key is built from the upper-cased reason, e.g. reason "timeout" gives
        /// ID_GUI_CONNECTION_TIMEOUT; a null or empty reason falls back to the UNKNOWN constant.
        /// </summary>
        private void OnServerDisconnect(string type, string reason)
        {
            if (string.IsNullOrEmpty(reason))
            {
                reason = ClientDisconnectionReason.UNKNOWN;
            }

            BCViewHelper.Api.HideLoading();
            BCConfig.Api.GameState = GAME_STATE.LOBBY;
            BCConfig.Api.LobbyState = GAME_STATE.LOBBY;
            if (BCBattleController.Api != null)
            {
                BCViewHelper.Api.ShowBattle(false);
                BCBattleController.Api = null;
                BCViewHelper.Api.Main.Show("Central");
            }
            BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_CONNECTION_"+reason.ToUpper()), Leave);
            DebugX.LogError("OnServerDisconnect");
        }

        /// <summary>
        /// Disconnects, closes the list popup, reports the leave, resets both states and destroys
        /// this GameObject. The next Api read then creates a new controller that has to be entered
        /// again.
        /// </summary>
        public void Leave()
        {
            isInited = false;
            BCExternalService.Api.Disconnect();
            BCViewHelper.Api.Popup.Hide("ChallengeView");
          
            BCGameService.Api.ExtendServerLeft(2);
            BCConfig.Api.GameState = GAME_STATE.LOBBY;
            BCConfig.Api.LobbyState = GAME_STATE.LOBBY;
            Destroy(gameObject);
        }
        /// <summary>
        /// Leaving a battle returns to the challenge list by requesting it again; the reply reopens
        /// ChallengeView.
        /// </summary>
        public void LeaveBattle()
        {
            CmdGetListChallenge();
        }

        /// <summary>
        /// Sends the quit request and asks for the list at once. onComplete is stored in
        /// OnQuitComplete and runs only when the server's CHALLENGE_USER_QUIT_BATTLE reply arrives.
        /// </summary>
        public void QuitBattleChallenge(Action onComplete = null)
        {
            BCExternalService.Api.SendRequest("CHALLENGE_USER_QUIT_BATTLE");
            LeaveBattle();
            BCConfig.Api.GameState = GAME_STATE.LOBBY;
            BCConfig.Api.LobbyState = GAME_STATE.LOBBY;
            BCViewHelper.Api.HideLoading();
            
            OnQuitComplete = onComplete;
        }
        
        /// <summary>
        /// The GET_LIST_CHALLENGE case of OnServerResponse handles the reply: it shows
        /// ChallengeView and hides the loading overlay.
        /// </summary>
        public void CmdGetListChallenge()
        {
            BCViewHelper.Api.ShowLoading();
            BCExternalService.Api.SendRequest("GET_LIST_CHALLENGE");
        }

        /// <summary>
        /// Before sending, the angle is multiplied by the value GetAngleView returns for the
        /// player's own station, so a battle with MySelfInfo set is required.
        /// </summary>
        public void SendFire(float angle, int bulletMultiple, int gunID, int lockedFishId)
        {
            angle *= BCBattleController.Api.GetAngleView(BCBattleController.Api.MySelfInfo.StationId);
            BCExternalService.Api.SendRequest("CHALLENGE_USER_FIRE", "GunID", gunID, "BulletMultiple", bulletMultiple, "Angle", angle, "LockedFishID", lockedFishId);
        }
        
        /// <summary>
        /// A null or empty fish list sends nothing. Each request also carries the current skill
        /// effect list from SkillController.
        /// </summary>
        public void SendCatchFish(List<int> listFishID, int bulletMultiple, int gunID)
        {
            if (listFishID != null && listFishID.Count > 0)
            {
                BCExternalService.Api.SendRequest("CHALLENGE_USER_CATCH_FISH", "ListFish", listFishID, "BulletMultiple", bulletMultiple, "GunID", gunID, "skill_effect_list", SkillController.Api.SkillEffectList());
            }
        }

        /// <summary>
        /// Nothing is sent when ids is null or empty, even if fishId is given.
        /// </summary>
        public void SendCatchSpecialFish(int fishId, int effectID, List<int> ids, int gunID)
        {
            if (ids != null && ids.Count > 0)
            {
                BCExternalService.Api.SendRequest("CHALLENGE_USER_CATCH_SPECIAL_FISH", "FishID", fishId, "effect_id", effectID, "ids", ids, "GunID", gunID);
            }
        }
        
        public void UserFireSkill(float angle, float posX, float posY, int gunID, int skillId)
        {
            BCExternalService.Api.SendRequest("CHALLENGE_USER_FIRE_SKILL", "Angle", angle, "PosX", posX, "PosY", posY, "GunID", gunID, "SkillID", skillId);
        }

        /// <summary>
        /// Plays the hit effect locally for each listed fish still in FishManager, then sends the
        /// whole list, including ids no longer present. A null or empty list does nothing.
        /// </summary>
        public void SendSkillCatchFish(int skillId, int gunID, List<int> listFish)
        {
            if (listFish != null && listFish.Count > 0)
            {
                foreach (var item in listFish)
                {
                    if (BCBattleController.Api.FishManager.ContainsKey(item))
                    {
                        BCBattleController.Api.FishManager[item].PlayBulletHit();
                    }
                }
                BCExternalService.Api.SendRequest("CHALLENGE_USE_SKILL_CATCH_FISH", "GunID", gunID, "SkillID", skillId, "ListFish", listFish.ToListObject());
            }
        }
        
        /// <summary>
        /// A request for the wing already active is ignored. CHANGE_WING is sent only for wings in
        /// the player's active list; any other id shows a message.
        /// </summary>
        public void SendChangeWing(int id)
        {
            if(id == BCModel.Api.Player.InfoBase.Active_Wing) return;
            if(BCModel.Api.Player.InfoBase.WingActiveList.ContainsKey(id)) 
            {
                BCExternalService.Api.SendRequest("CHANGE_WING", "id", id);
            } else {
                BCViewHelper.Api.ShowMessageBox(LanguageManager.api.GetKey("ID_GUI_NO_WING"));
            }
        }
        
        /// <summary>
        /// onComplete receives the chat reply and is called without a null check, so it must be
        /// supplied.
        /// </summary>
        public void SendChat(Action<Dictionary<string, object>> onComplete, int chatID)
        {
            BCExternalService.Api.SendRequest((data) =>
            {
                onComplete(data);
            },"CHALLENGE_USER_CHAT", "id", chatID);
        }

        /// <summary>
        /// Sends the id stored by CmdEnterChallenge, so it belongs after a challenge has been
        /// entered.
        /// </summary>
        public void CmdQuickBuy()
        {
            BCExternalService.Api.SendRequest("CHALLENGE_QUICK_BUY", "id", GetChallengeID());
        }
        

        public void CmdRegisterChallenge(int id, Action<Dictionary<string, object>> onCompleteAction)
        {
            BCViewHelper.Api.ShowLoading();
            BCExternalService.Api.SendRequest(onCompleteAction,"CHALLENGE_REGISTER", "id", id);
        }

        /// <summary>
        /// Stores the id and sets the game state before the battle view opens. CHALLENGE_ENTER is
        /// sent only from ShowBattle's callback, so the request follows the view.
        /// </summary>
        public void CmdEnterChallenge(ChallengeData data)
        {
            BCViewHelper.Api.ShowLoading();
            _challengeId = data.Id;
            BCConfig.Api.GameState = GAME_STATE.CHALLENGE;
            BCViewHelper.Api.ShowBattle(true, (dataResponse) =>
            { 
                BCExternalService.Api.SendRequest("CHALLENGE_ENTER", "id", data.Id);
            }, "Central");
        }

        /// <summary>
        /// Same as the ChallengeData overload, but it opens the battle canvas by hand, hides
        /// Central, and closes the ChallengeView popup before sending CHALLENGE_ENTER.
        /// </summary>
        public void CmdEnterChallenge(int challengeId)
        {
            _challengeId = challengeId;
            BCViewHelper.Api.ShowLoading();
            BCConfig.Api.GameState = GAME_STATE.CHALLENGE;
            BCViewHelper.Api.BattleCanvasGo.SetActive(true);
            BCViewHelper.Api.Main.Hide("Central");
            BCViewHelper.Api.Battle.Show("Battle", (dataResponse) =>
            {
                BCViewHelper.Api.Popup.Hide("ChallengeView");
                BCExternalService.Api.SendRequest("CHALLENGE_ENTER", "id", challengeId);
            }, true, null, true, false, false);
        }

        /// <summary>
        /// The reply goes to onCompleteAction, which BCChallengeDetailView uses to fill its
        /// leaderboard and hide the loading overlay.
        /// </summary>
        public void CmdGetChallengeLeaderboard(int id, Action<Dictionary<string, object>> onCompleteAction)
        {
            BCViewHelper.Api.ShowLoading();
            BCExternalService.Api.SendRequest(onCompleteAction, "CHALLENGE_GET_LEADERBOARD", "id", id);
        }
    }
}
