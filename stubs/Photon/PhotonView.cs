// Stand-in for Photon PUN: PhotonView, a networked object's ID and owner; RPC calls go through PhotonNetwork.
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
    // Set by PhotonNetwork while a networked prefab is being built, so Awake already sees its ID and owner.
    internal static int s_PendingID;
    internal static PhotonPlayer s_PendingOwner;

    int m_ViewID;
    PhotonPlayer m_Owner;
    bool m_Bound;

    internal void Bind()
    {
        if (m_Bound || s_PendingID == 0) return;
        m_Bound = true;
        m_ViewID = s_PendingID;
        m_Owner = s_PendingOwner;
    }

    public int viewID { get { Bind(); return m_ViewID; } set { m_Bound = true; m_ViewID = value; } }
    public bool isMine { get { Bind(); return m_Owner != null ? m_Owner == PhotonNetwork.player : PhotonNetwork.isMasterClient; } }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.SendRpc(this, methodName, target, parameters);
    }
}
