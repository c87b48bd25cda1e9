// Stand-in for Photon PUN: the other players on the in-process server (not PUN API). The host or a test drives a
// remote peer: it creates, joins or leaves rooms, instantiates networked prefabs and sends RPCs to this client, and
// logs the RPCs this client sends it. PhotonServer.Reset() empties the server for the next test.
using System.Collections.Generic;

public class PhotonRemotePeer
{
    public readonly PhotonPlayer Player;
    public readonly List<(string Method, object[] Args)> Received = new List<(string Method, object[] Args)>();
    public Room Room { get; private set; }

    public PhotonRemotePeer(string nickName) { Player = new PhotonPlayer(nickName) { m_Peer = this }; }

    // A null name makes one up, as PUN does; maxPlayers 0 means no limit.
    public bool CreateRoom(string roomName, byte maxPlayers = 0)
    {
        string name = roomName ?? System.Guid.NewGuid().ToString();
        if (Room != null || PhotonNetwork.s_Rooms.Exists(r => r.Name == name)) return false;
        Room room = new Room(name, maxPlayers);
        PhotonNetwork.s_Rooms.Add(room);
        Enter(room);
        PhotonNetwork.RoomListChanged();
        return true;
    }

    // Joins the named room, or with a null name the first room with space (a random join).
    public bool Join(string roomName = null)
    {
        Room room = PhotonNetwork.s_Rooms.Find(r => (roomName == null || r.Name == roomName) && r.HasSpace);
        if (Room != null || room == null) return false;
        Enter(room);
        PhotonNetwork.PeerJoined(room, Player);
        return true;
    }

    public void Leave()
    {
        if (Room == null) return;
        Room room = Room;
        Room = null;
        room.m_Players.Remove(Player);
        if (room.PlayerCount == 0) PhotonNetwork.s_Rooms.Remove(room);
        Player.ID = -1;
        PhotonNetwork.PeerLeft(room, Player);
    }

    public void SendRpc(int viewID, string method, params object[] args)
    {
        if (Room != null) PhotonNetwork.Receive(Room, viewID, method, args ?? new object[0], null, null);
    }

    // Creates this peer's copy of a networked prefab on this client (not owned there); returns its view ID.
    public int Instantiate(string prefabName)
    {
        if (Room == null) return 0;
        int viewID = PhotonNetwork.NextViewID(Player);
        PhotonNetwork.Receive(Room, viewID, null, null, prefabName, Player);
        return viewID;
    }

    void Enter(Room room)
    {
        Player.ID = room.m_NextActor++;
        room.m_Players.Add(Player);
        Room = room;
    }
}

public static class PhotonServer
{
    public static void Reset() { PhotonNetwork.Reset(); }
}
