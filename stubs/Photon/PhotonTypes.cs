// Stand-in for Photon PUN: the plain types the game names (players, rooms, options, enums, the [PunRPC] attribute).
using System;
using System.Collections.Generic;

/// <summary>
/// This enum has only two of PUN's targets: Others and the buffered and via-server targets are
/// missing.
/// </summary>
public enum PhotonTargets { All, MasterClient }
public enum PhotonLogLevel { ErrorsOnly, Informational }
public enum DisconnectCause { DisconnectByServerUserLimit, MaxCcuReached }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
    public string NickName { get; set; }
    public int ID { get; internal set; }
    internal PhotonRemotePeer m_Peer;
    internal int m_Views;

    internal PhotonPlayer(string nickName) { NickName = nickName; ID = -1; }
}

public class RoomInfo
{
    internal List<PhotonPlayer> m_Players = new List<PhotonPlayer>();
    internal int m_NextActor = 1;
    public string Name { get; internal set; }
    public byte MaxPlayers { get; internal set; }
    public int PlayerCount { get { return m_Players.Count; } }
    internal bool HasSpace { get { return MaxPlayers == 0 || m_Players.Count < MaxPlayers; } }
    internal PhotonPlayer Master { get { return m_Players.Count > 0 ? m_Players[0] : null; } }
}

public class Room : RoomInfo
{
    internal Room(string name, byte maxPlayers) { Name = name; MaxPlayers = maxPlayers; }
}

public class RoomOptions { public byte MaxPlayers; }

public class TypedLobby { }
