/*
 * Describes one game server and its battle and chat endpoints, filled from a server dictionary.
 * ServerData.Parse reads the flat server fields. When the 'battle_config' and 'chat_config'
 * sub-dictionaries are present, it hands them to lazily created ExternalConnectionData objects. It
 * returns itself so calls can be chained.
 */
using System.Collections.Generic;
using Studio;
using Studio.BC;
using UnityEngine;

public class ServerData
{
    public int Id;
    public string Code;
    public string Name;
    public EnumServerStatus Status;
    public EnumServerSignal Signal;
    public string Ip;
    public int Port;
    public string Zone;
    public string WebServiceUrl;
    private ExternalConnectionData _battleServer;
    private ExternalConnectionData _chatServer;
    public int PortWebGL;
    public string LastNickLogin;
    public string LastTimeLogin;

    /// <summary>
    /// Never null: an empty connection is created on first read, so a server without
    /// 'battle_config' still yields an object with default fields.
    /// </summary>
    public ExternalConnectionData BattleServer
    {
        get
        {
            if (_battleServer == null)
            {
                _battleServer = new ExternalConnectionData();
            }
            return _battleServer;
        }
    }

    public ExternalConnectionData ChatServer
    {
        get
        {
            if (_chatServer == null)
            {
                _chatServer = new ExternalConnectionData();
            }

            return _chatServer;
        }
    }

    public ServerData Parse(Dictionary<string, object> data)
    {
        Id = Utils.Get<int>(data, "serverId");
        Code = Utils.Get<string>(data, "serverCode");
        Name = Utils.Get<string>(data, "serverName");
        Signal = (EnumServerSignal)Utils.Get<int>(data, "serverSignal");
        Status = (EnumServerStatus)Utils.Get<int>(data, "serverStatus");
        Ip = Utils.Get<string>(data, "serverIP");
        Zone = Utils.Get<string>(data, "serverZone");
        LastTimeLogin = Utils.Get<string>(data, "lastTimeLogin");
        LastNickLogin = Utils.Get<string>(data, "nick");

        Port = Utils.Get<int>(data, "serverPort");

        // The 'is' pattern matches only a non-null dictionary, so a missing or differently typed
        // entry skips parsing and keeps the earlier values.
        if (Utils.Get<Dictionary<string, object>>(data, "battle_config") is
            Dictionary<string, object> battleConfigData)
        {
            BattleServer.Parse(battleConfigData);
        }

        if (Utils.Get<Dictionary<string, object>>(data, "chat_config") is
            Dictionary<string, object> chatConfigData)
        {
            ChatServer.ParseChatServer(chatConfigData);
        }

        return this;
    }
}

public class ExternalConnectionData
{
    public string Name;
    public string ip;
    public int port;
    public string zone;
    public int serverId;
    public string Room;

    public ExternalConnectionData()
    {

    }

    public ExternalConnectionData(Dictionary<string, object> data)
    {
        Parse(data);
    }

    public void Parse(Dictionary<string, object> data)
    {
        ip = Utils.Get<string>(data, "ip");
        port = Utils.Get<int>(data, "port");
        zone = Utils.Get<string>(data, "zone");
        // serverId comes from the global account's current server, not from the ServerData that
        // owns this connection. For AccountInfo.CurrentServer the two agree, because its Id is
        // parsed before the configs.
        serverId = BCModel.Api.AccountInfo.CurrentServer.Id;
        Name = Utils.Get<string>(data, "name");
        Room = Utils.Get<string>(data, "room");
    }

    /// <summary>
    /// Reads the same keys in the same way as Parse.
    /// </summary>
    public void ParseChatServer(Dictionary<string, object> data)
    {
        ip = Utils.Get<string>(data, "ip");
        port = Utils.Get<int>(data, "port");
        zone = Utils.Get<string>(data, "zone");
        serverId = BCModel.Api.AccountInfo.CurrentServer.Id;
        Name = Utils.Get<string>(data, "name");
        Room = Utils.Get<string>(data, "room");
    }
}
