using System;

namespace Studio.BC
{
    public partial class BCTournamentController
    {
        static BCTournamentController _api;

        public static BCTournamentController Api
        {
            get { return _api ?? (_api = new BCTournamentController()); }
        }

        // True from entering the tournament until leaving it.
        bool _isInit;

        public BCTournamentViewController TournamentViewController;

        public bool IsInit()
        {
            return _isInit;
        }

        public void Enter(Action onEntered)
        {
            throw new NotImplementedException();
        }

        public void Leave()
        {
            _isInit = false;
        }

        public void SetJoinTournament(int challengeId, int tournamentType)
        {
            throw new NotImplementedException();
        }

        public void CmdEnterTournament(int challengeId, int tournamentType)
        {
            throw new NotImplementedException();
        }

        public void CmdQuickBuy()
        {
            throw new NotImplementedException();
        }

        public void QuitBattleTournament(Action onQuit = null)
        {
            throw new NotImplementedException();
        }

        public int GetTournamentType()
        {
            throw new NotImplementedException();
        }
    }
}
