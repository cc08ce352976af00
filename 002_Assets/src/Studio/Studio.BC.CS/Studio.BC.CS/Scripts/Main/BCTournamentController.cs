using System;

namespace Studio.BC
{
    public partial class BCTournamentController
    {
        public static BCTournamentController Api;

        public BCTournamentViewController TournamentViewController;

        public bool IsInit()
        {
            throw new NotImplementedException();
        }

        public void Enter(Action onEntered)
        {
            throw new NotImplementedException();
        }

        public void Leave()
        {
            throw new NotImplementedException();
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
