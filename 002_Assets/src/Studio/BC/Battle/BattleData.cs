/*
 * Holds the delegates that shared battle code calls to fire, catch, change wing, quit and handle
 * low money, plus the buy and ammo flags. With these, that code never has to know which controller
 * runs the current mode. SetUpBattleData picks the controller from BCConfig's game state and must
 * run before any delegate is invoked, since each stays null until then.
 */
using System;
using System.Collections.Generic;

namespace Studio.BC
{
    /// <summary>The senders and rules of the battle mode being played (normal battle, challenge...).</summary>
    public class BattleData
    {
        /// <summary>
        /// Every handled state sets these the same way: buying more is on and ammo is off.
        /// </summary>
        public bool isBuyMore;
        public bool isUseAmmo;

        public Action<float, int, int, int> SendUserFire;
        public Action<List<int>, int, int> SendCatchFish;
        public Action<int, int, List<int>, int> SendCatchSpecialFish;
        public Action<int> SendChangeWing;
        public Action<Action> QuitBattle;
        public Action<GunKindInfo, bool, List<BuyMoreData>> NotEnoughMoneyAction;
        public Action<float, float, float, int, int> UserFireSkill;
        public Action<int, int, List<int>> SendSkillCatchFish;

        public void SetUpBattleData()
        {
            switch (BCConfig.Api.GameState)
            {
                case GAME_STATE.BATTLE:
                    BCBattleController battle = BCBattleController.Api;
                    SendUserFire = battle.SendUserFire;
                    SendCatchFish = battle.SendCatchFish;
                    SendCatchSpecialFish = battle.SendCatchSpecialFish;
                    SendChangeWing = battle.SendChangeWing;
                    QuitBattle = battle.QuitBattle;
                    NotEnoughMoneyAction = battle.ShowNotEnoughMoneyBox;
                    UserFireSkill = battle.UserFireSkill;
                    SendSkillCatchFish = battle.SendSkillCatchFish;
                    isBuyMore = true;
                    isUseAmmo = false;
                    break;
                case GAME_STATE.CHALLENGE:
                case GAME_STATE.TOURNAMENT:
                    BCChallengeController challenge = BCChallengeController.Api;
                    SendUserFire = challenge.SendFire;
                    SendCatchFish = challenge.SendCatchFish;
                    SendCatchSpecialFish = challenge.SendCatchSpecialFish;
                    SendChangeWing = challenge.SendChangeWing;
                    // Challenge and tournament share the challenge controller's senders, and only
                    // quitting differs, chosen by ChallengeGameState(). The cast gives the
                    // conditional operator one delegate type for the two method groups.
                    QuitBattle = BCConfig.Api.ChallengeGameState() ? (Action<Action>)challenge.QuitBattleChallenge : BCTournamentController.Api.QuitBattleTournament;
                    // In these modes, low money opens the battle controller's quick buy rather
                    // than the not-enough-money box.
                    NotEnoughMoneyAction = BCBattleController.Api.ShowQuickBuy;
                    UserFireSkill = challenge.UserFireSkill;
                    SendSkillCatchFish = challenge.SendSkillCatchFish;
                    isBuyMore = true;
                    isUseAmmo = false;
                    break;
                default:
                    // Any other state throws before any field is assigned, so values from an
                    // earlier call stay as they were.
                    throw new InvalidOperationException("No battle is played in the state " + BCConfig.Api.GameState);
            }
        }
    }
}
