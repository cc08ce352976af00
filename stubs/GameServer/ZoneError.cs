// Stand-in for the game's socket servers: a refusal, with its error code and the localisation key of its message.
using System;

namespace GameServer
{
    public class ZoneError : Exception
    {
        public readonly int Code;

        public ZoneError(string messageKey) : this(1, messageKey) { }

        public ZoneError(int code, string messageKey) : base(messageKey) { Code = code; }
    }
}
