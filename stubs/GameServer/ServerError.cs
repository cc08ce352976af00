// Stand-in for the game's servers: a refusal (web service or socket zone), with its error code and the localisation key of its message.
using System;

namespace GameServer
{
    public class ServerError : Exception
    {
        public readonly int Code;

        public ServerError(string messageKey) : this(1, messageKey) { }

        public ServerError(int code, string messageKey) : base(messageKey) { Code = code; }
    }
}
