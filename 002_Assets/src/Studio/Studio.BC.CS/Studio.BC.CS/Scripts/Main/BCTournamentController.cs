using System;

namespace Studio.BC
{
    /// <summary>The tournament session: a tournament is a run of a challenge (its id) in a class (its type, the Pos of tournament_config) on the
    /// challenge server, reached through BCChallengeController's connection, which also plays its battle; its quick buys are those of its type.</summary>
    public class BCTournamentController
    {
        static BCTournamentController _api;

        public static BCTournamentController Api
        {
            get { return _api ?? (_api = new BCTournamentController()); }
        }

        // True from entering the tournament until leaving it.
        bool _isInit;
        int _challengeId;
        int _tournamentType;

        public BCTournamentViewController TournamentViewController;

        public bool IsInit()
        {
            return _isInit;
        }

        public void Enter(Action onEntered)
        {
            BCChallengeController.Api.Enter(() =>
            {
                _isInit = true;
                BCConfig.Api.LobbyState = GAME_STATE.TOURNAMENT;
                onEntered();
            });
        }

        public void Leave()
        {
            _isInit = false;
            BCChallengeController.Api.Leave();
        }

        public void SetJoinTournament(int challengeId, int tournamentType)
        {
            _challengeId = challengeId;
            _tournamentType = tournamentType;
        }

        public void CmdEnterTournament(int challengeId, int tournamentType)
        {
            SetJoinTournament(challengeId, tournamentType);
            BCConfig.Api.GameState = GAME_STATE.TOURNAMENT;
            BCViewHelper.Api.ShowBattle(true, (go) =>
            {
                BCExternalService.Api.SendRequest("TOURNAMENT_ENTER", "id", challengeId, "type", tournamentType);
            });
        }

        public void CmdQuickBuy()
        {
            BCExternalService.Api.SendRequest("CHALLENGE_QUICK_BUY", "id", _challengeId);
        }

        /// <summary>Leaves the tournament's battle for the lobby, still in the tournament; onQuit follows the server's answer.</summary>
        public void QuitBattleTournament(Action onQuit = null)
        {
            BCChallengeController.Api.OnQuitComplete = onQuit;
            BCExternalService.Api.SendRequest("CHALLENGE_USER_QUIT_BATTLE");
        }

        public int GetTournamentType()
        {
            return _tournamentType;
        }
    }
}
