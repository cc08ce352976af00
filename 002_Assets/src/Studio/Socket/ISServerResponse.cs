/*
 * Contract for handling a server command's response data, with a callback for completion.
 */
using System;
using System.Collections.Generic;

namespace Studio.Socket
{
    public interface ISServerResponse
    {
        void OnServerResponse(string cmd, Dictionary<string, object> dataResponse, Action<Dictionary<string, object>> onComplete);
    }
}
