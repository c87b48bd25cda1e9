/*
 * Per-player results for three rounds. Each lives and time bonus starts at -1, which
 * photonRoom.RoundFinished reads as a round not yet played.
 */
using UnityEngine;

public class playerResults
{
    public string m_DataKey;
    public string m_PlayerName;
    public string m_PlayerID;
    public string m_iPlayerPic;
    public int [] m_iLivesBonus;
    public int [] m_iTimeBonus;

    public playerResults()
    {
        m_iLivesBonus = new int[3];
        m_iLivesBonus[0] = -1;
        m_iLivesBonus[1] = -1;
        m_iLivesBonus[2] = -1;

        m_iTimeBonus = new int[3];
        m_iTimeBonus[0] = -1;
        m_iTimeBonus[1] = -1;
        m_iTimeBonus[2] = -1;
    }
}
