// Stand-in for Photon PUN: PhotonNetwork, the client of an in-process multiplayer server (rooms, lobby list, RPCs).
// Answers and callbacks reach every Photon.PunBehaviour of the scene on a later frame (Engine.Post).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;

    internal static readonly List<Room> s_Rooms = new List<Room>();
    static PhotonPlayer s_Player = new PhotonPlayer("");
    static Room s_Room;
    static bool s_Connected, s_Connecting, s_InLobby;
    static int s_Session;
    static readonly List<Incoming> s_Inbox = new List<Incoming>();
    static bool s_PumpPosted;

    class Incoming { public int ViewID; public string Method; public object[] Args; public string Prefab; public PhotonPlayer Owner; }

    public static PhotonPlayer player { get { return s_Player; } }
    public static string playerName { get { return s_Player.NickName; } set { s_Player.NickName = value; } }
    public static bool connected { get { return s_Connected; } }
    public static bool inRoom { get { return s_Room != null && s_Rooms.Contains(s_Room); } }
    // Null when not in a room, as after leaving or disconnecting.
    public static Room room { get { return s_Room; } }
    public static bool isMasterClient { get { return inRoom && s_Room.Master == s_Player; } }
    public static PhotonPlayer[] playerList { get { return inRoom ? s_Room.m_Players.ToArray() : new[] { s_Player }; } }
    public static PhotonPlayer[] otherPlayers { get { return inRoom ? s_Room.m_Players.FindAll(p => p != s_Player).ToArray() : new PhotonPlayer[0]; } }
    // Game time: runs on whether or not connected.
    public static double time { get { return Time.time; } }

    /// <summary>
    /// gameVersion is ignored and no OnConnectedToPhoton is sent, unlike PUN.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (s_Connected || s_Connecting) { Debug.LogWarning("ConnectUsingSettings() failed: already connected or connecting"); return false; }
        s_Connecting = true;
        Later(() =>
        {
            s_Connecting = false;
            s_Connected = true;
            if (autoJoinLobby)
            {
                s_InLobby = true;
                Broadcast(b => b.OnJoinedLobby());
                Broadcast(b => b.OnReceivedRoomListUpdate());
            }
            else Broadcast(b => b.OnConnectedToMaster());
        });
        return true;
    }

    public static void Disconnect()
    {
        if (!s_Connected && !s_Connecting) return;
        LeaveCurrentRoom();
        s_Connected = s_Connecting = s_InLobby = false;
        s_Session++;
        Engine.Post(() => Broadcast(b => b.OnDisconnectedFromPhoton()));
    }

    public static RoomInfo[] GetRoomList() { return s_InLobby ? new List<RoomInfo>(s_Rooms).ToArray() : new RoomInfo[0]; }

    public static bool JoinRandomRoom()
    {
        if (!CanJoin("JoinRandomRoom")) return false;
        Later(() =>
        {
            Room room = s_Rooms.Find(r => r.HasSpace);
            if (room == null) Broadcast(b => b.OnPhotonRandomJoinFailed(new object[] { (short)32760, "No match found" }));
            else EnterRoom(room);
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!CanJoin("JoinRoom")) return false;
        Later(() =>
        {
            Room room = s_Rooms.Find(r => r.Name == roomName);
            // A failed join only logs a warning here, where PUN calls OnPhotonJoinRoomFailed.
            if (room == null || !room.HasSpace) Debug.LogWarning("JoinRoom(" + roomName + ") failed: no such room or full");
            else EnterRoom(room);
        });
        return true;
    }

    public static bool CreateRoom(string roomName) { return CreateRoom(roomName, new RoomOptions(), null); }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!CanJoin("CreateRoom")) return false;
        string name = roomName ?? Guid.NewGuid().ToString();
        byte max = roomOptions != null ? roomOptions.MaxPlayers : (byte)0;
        Later(() =>
        {
            // A name clash only logs a warning here, and a new room gets no OnCreatedRoom. PUN
            // calls OnPhotonCreateRoomFailed on a clash, and calls OnCreatedRoom before
            // OnJoinedRoom.
            if (s_Rooms.Exists(r => r.Name == name)) { Debug.LogWarning("CreateRoom(" + name + ") failed: the room exists"); return; }
            Room room = new Room(name, max);
            s_Rooms.Add(room);
            EnterRoom(room);
        });
        return true;
    }

    public static bool LeaveRoom(bool becomeInactive)
    {
        if (!inRoom) return false;
        // becomeInactive is ignored and the lobby is not rejoined, so GetRoomList stays empty
        // after leaving. PUN returns to the master server and rejoins the lobby when autoJoinLobby
        // is set.
        LeaveCurrentRoom();
        Later(() => Broadcast(b => b.OnLeftRoom()));
        return true;
    }

    /// <summary>
    /// Loads the scene on this client only: automaticallySyncScene is never read and the message
    /// queue is not paused, unlike PUN's LoadLevel.
    /// </summary>
    public static void LoadLevel(string levelName) { SceneManager.LoadScene(levelName); }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (!inRoom) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room."); return null; }
        // position, rotation and group are ignored and peers are not told, so the object keeps the
        // prefab's own transform. PUN places it as asked and sends the instantiation to the room.
        return Spawn(prefabName, s_Player, NextViewID(s_Player));
    }

    static bool CanJoin(string op)
    {
        if (s_Connected && !inRoom) return true;
        Debug.LogWarning(op + "() failed: not connected, or already in a room");
        return false;
    }

    static void EnterRoom(Room room)
    {
        s_InLobby = false;
        s_Player.ID = room.m_NextActor++;
        room.m_Players.Add(s_Player);
        s_Room = room;
        Broadcast(b => b.OnJoinedRoom());
    }

    static void LeaveCurrentRoom()
    {
        if (!inRoom) return;
        Room left = s_Room;
        s_Room = null;
        left.m_Players.Remove(s_Player);
        if (left.PlayerCount == 0) s_Rooms.Remove(left);
        s_Player.ID = -1;
        s_Inbox.Clear();
        s_Session++;
    }

    // Runs an answer on the next frame, unless the client disconnected or left its room in between.
    static void Later(Action a)
    {
        int session = s_Session;
        Engine.Post(() => { if (session == s_Session) a(); });
    }

    static void Broadcast(Action<Photon.PunBehaviour> call)
    {
        foreach (Photon.PunBehaviour b in UnityEngine.Object.FindObjectsOfType<Photon.PunBehaviour>())
            if (b) call(b);
    }

    internal static int NextViewID(PhotonPlayer owner) { return owner.ID * 1000 + ++owner.m_Views; }

    static GameObject Spawn(string prefabName, PhotonPlayer owner, int viewID)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Not registered."); return null; }
        PhotonView.s_PendingID = viewID;
        PhotonView.s_PendingOwner = owner;
        try
        {
            GameObject go = UnityEngine.Object.Instantiate(prefab);
            if (go.GetComponent<PhotonView>() == null) go.AddComponent<PhotonView>();
            foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true)) v.Bind();
            return go;
        }
        finally { PhotonView.s_PendingID = 0; PhotonView.s_PendingOwner = null; }
    }

    internal static void SendRpc(PhotonView view, string method, PhotonTargets target, object[] args)
    {
        if (!inRoom) { Debug.LogWarning("RPC " + method + " not sent: not in a room"); return; }
        foreach (PhotonPlayer p in s_Room.m_Players)
            if (p.m_Peer != null && (target != PhotonTargets.MasterClient || p == s_Room.Master))
                p.m_Peer.Received.Add((method, args));
        if (target == PhotonTargets.All || (target == PhotonTargets.MasterClient && isMasterClient)) Execute(view, method, args);
    }

    static void Execute(PhotonView view, string method, object[] args)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (Type t = mb.GetType(); t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            {
                // Matches by name and argument count only, where PUN also checks the argument
                // types.
                MethodInfo m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    mi => mi.Name == method && mi.IsDefined(typeof(PunRPC), false) && mi.GetParameters().Length == args.Length);
                if (m == null) continue;
                m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
                found = true;
                break;
            }
        }
        if (!found) Debug.LogError("PhotonView with ID " + view.viewID + " has no [PunRPC] method " + method + " taking " + args.Length + " arguments");
    }

    // --- the server side, driven by PhotonRemotePeer ---

    internal static void PeerJoined(Room room, PhotonPlayer peer)
    {
        if (s_Room == room && inRoom) Later(() => Broadcast(b => b.OnPhotonPlayerConnected(peer)));
        RoomListChanged();
    }

    internal static void PeerLeft(Room room, PhotonPlayer peer)
    {
        if (s_Room == room && inRoom) Later(() => Broadcast(b => b.OnPhotonPlayerDisconnected(peer)));
        RoomListChanged();
    }

    internal static void RoomListChanged()
    {
        if (s_InLobby) Later(() => Broadcast(b => b.OnReceivedRoomListUpdate()));
    }

    // An RPC or a networked instantiation from a peer; it waits until this client's scene holds the view.
    internal static void Receive(Room room, int viewID, string method, object[] args, string prefab, PhotonPlayer owner)
    {
        if (s_Room != room || !inRoom) return;
        s_Inbox.Add(new Incoming { ViewID = viewID, Method = method, Args = args, Prefab = prefab, Owner = owner });
        PostPump();
    }

    static void PostPump()
    {
        if (s_PumpPosted) return;
        s_PumpPosted = true;
        Engine.Post(Pump);
    }

    static void Pump()
    {
        s_PumpPosted = false;
        var waiting = new HashSet<int>();
        try
        {
            foreach (Incoming msg in s_Inbox.ToArray()) Deliver(msg, waiting);
        }
        finally { if (s_Inbox.Count > 0) PostPump(); }
    }

    static void Deliver(Incoming msg, HashSet<int> waiting)
    {
        if (!s_Inbox.Contains(msg)) return;
        if (msg.Prefab != null)
        {
            s_Inbox.Remove(msg);
            Spawn(msg.Prefab, msg.Owner, msg.ViewID);
            return;
        }
        PhotonView view = waiting.Contains(msg.ViewID) ? null : FindView(msg.ViewID);
        if (view == null) { waiting.Add(msg.ViewID); return; }
        s_Inbox.Remove(msg);
        Execute(view, msg.Method, msg.Args);
    }

    static PhotonView FindView(int viewID)
    {
        foreach (PhotonView v in UnityEngine.Object.FindObjectsOfType<PhotonView>())
            if (v && v.viewID == viewID) return v;
        return null;
    }

    internal static void Reset()
    {
        s_Rooms.Clear();
        s_Inbox.Clear();
        s_Player = new PhotonPlayer("");
        s_Room = null;
        s_Connected = s_Connecting = s_InLobby = s_PumpPosted = false;
        s_Session++;
        logLevel = PhotonLogLevel.ErrorsOnly;
        autoJoinLobby = true;
        automaticallySyncScene = false;
    }
}
