/*
 * Holds one two-player room's results, built from each player's JSON record. The constructor sets
 * up two player slots and parses the first record, and AddPlayerData parses further records into
 * the same room. ParseData puts a record in slot 0 when it belongs to the room owner and in slot 1
 * otherwise, then fills that slot's three rounds of lives and time bonuses. RoundFinished and
 * WhoWonRound compare the two slots per round, with -1 in the lives bonus meaning the round is not
 * played yet.
 */
using UnityEngine;

public class photonRoom
{
	public string m_RoomID;
	public string m_GameOwnerID;
    public playerResults[] m_PlayerResults;
    public string[] m_PlayerNames;
    public string[] m_PlayerIDs;
    public string[]  m_FacebookIDs;
    public int[] m_PlayerPics;
    public bool m_bOldData;
    public bool m_bGameForfeited;
    public bool m_bFriendChallenge;
    /// <summary>
    /// Stays -1 until known; set to 0 when a record reports a declined challenge.
    /// </summary>
    public int m_iChallengeAccepted;
    public int m_timeStamp;
    public bool m_bOpponentForfeited;

    public photonRoom(string dataKey, string data, string ownerID, string roomID, string playerID)
    {
        m_PlayerResults = new playerResults[2];
        m_PlayerResults[0] = new playerResults();
        m_PlayerResults[1] = new playerResults();
        m_iChallengeAccepted = -1;

        m_PlayerNames = new string[2];
        m_PlayerIDs = new string[2];
        m_FacebookIDs = new string[2];
        m_PlayerPics = new int[2];
        m_GameOwnerID = ownerID;
        m_RoomID = roomID;
        MPGameData gameData = JsonUtility.FromJson<MPGameData>(data);
        ParseData( gameData, playerID, dataKey );
    }

    public void ParseData( MPGameData data, string playerID, string dataKey )
    {
        // m_bOldData reflects only the latest record parsed.
        m_bOldData = false;

        int version = int.Parse( data.v );
        // Records older than version 3 are flagged and left unparsed. data.v must hold integer
        // text, or int.Parse throws.
        if( version < 3 )
        {
            m_bOldData = true;
            return;
        }

        playerResults playerResult = m_PlayerResults[0];

        // The owner always takes slot 0 and anyone else slot 1, so the two records of a room land
        // in different slots.
        if( m_GameOwnerID != playerID )
        {
            playerResult = m_PlayerResults[1];
            m_PlayerNames[1] = data.playerName;
            m_PlayerIDs[1] = playerID;
            if( data.pic != null )
            {
                m_PlayerPics[1] = int.Parse( data.pic );
            }

            m_FacebookIDs[1] = data.facebookID;
        }
        else
        {
            m_PlayerNames[0] = data.playerName;
            m_PlayerIDs[0] = playerID;
            if( data.pic != null )
            {
                m_PlayerPics[0] = int.Parse( data.pic );
            }
            m_FacebookIDs[0] = data.facebookID;
        }

        // Set on each parse so a slot whose record has not arrived yet still shows a name.
        if( m_PlayerNames[0] == null )
        {
            m_PlayerNames[0] = "Opponent";
        }
        if( m_PlayerNames[1] == null )
        {
            m_PlayerNames[1] = "Opponent";
        }

        playerResult.m_DataKey = dataKey;

        // A declined challenge or a forfeit ends parsing early. That slot's bonuses stay at -1, so
        // its rounds count as unfinished.
        if( data.challengeDeclined == "1" )
        {
            m_bFriendChallenge = true;
            m_iChallengeAccepted = 0;
            return;
        }
        if (data.otherPlayerForfeited == "1")
        {
            m_bOpponentForfeited = true;

            return;
        }

        // Round bonuses arrive as text and must all be integers here, or int.Parse throws.
        playerResult.m_iLivesBonus[0] = int.Parse( data.lb1 );
        playerResult.m_iLivesBonus[1] = int.Parse( data.lb2 );
        playerResult.m_iLivesBonus[2] = int.Parse( data.lb3 );
        playerResult.m_iTimeBonus[0] = int.Parse( data.tb1 );
        playerResult.m_iTimeBonus[1] = int.Parse( data.tb2 );
        playerResult.m_iTimeBonus[2] = int.Parse( data.tb3 );
        m_timeStamp = data.timestamp;
        if( data.isChallenge == "1" )
        {
            m_bFriendChallenge = true;
        }
        return;
    }

    public void JoinRoom()
    {
    }

	public string GetRoomID()
	{
		return m_RoomID;
	}
    public void AddPlayerData( string dataKey, string data, string ownerID, string roomID, string playerID )
	{
        
        MPGameData gameData = JsonUtility.FromJson<MPGameData>(data);
        ParseData( gameData, playerID, dataKey );
    }

    public void SaveProgress()
    {
    }

    public bool IsPlayerTurn()
    {
        return false;
    }

    public bool HasGameBeenWon()
    {
        return false;
    }

    /// <summary>
    /// Returns 1 or 2 for the higher-scoring slot, 0 for a tie, and -1 if either player has not
    /// finished the round. roundNumber is 0-based, from 0 to 2.
    /// </summary>
    public int WhoWonRound( int roundNumber )
    {
        if( !RoundFinished( roundNumber ) )
        {
            return -1;
        }



        // Score is lives bonus plus time bonus. Lives 2 and time 5 give 7, which beats lives 3 and
        // time 3 at 6, so the result is 1.
        int score1 = m_PlayerResults[0].m_iLivesBonus[roundNumber] + m_PlayerResults[0].m_iTimeBonus[roundNumber];
        // A lives bonus below zero sets the round score to 0, whatever the time bonus.
        if( m_PlayerResults[0].m_iLivesBonus[roundNumber] < 0 )
        {
            score1 = 0;
        }
        int score2 = m_PlayerResults[1].m_iLivesBonus[roundNumber] + m_PlayerResults[1].m_iTimeBonus[roundNumber];
        if( m_PlayerResults[1].m_iLivesBonus[roundNumber] < 0 )
        {
            score2 = 0;
        }
        if( score1 > score2 )
        {
            return 1;
        }
        else if( score2 > score1 )
        {
            return 2;
        }

        return 0;
    }

    public bool RoundFinished( int roundNumber )
    {
        if( m_PlayerResults[0].m_iLivesBonus[roundNumber] == -1 || m_PlayerResults[1].m_iLivesBonus[roundNumber] == -1 )
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// JsonUtility target for one player's record: numbers are sent as strings, and flags as "1".
	/// </summary>
	[System.Serializable]
	public class MPGameData
	{
		public string v;
		public string tb1;
		public string tb2;
		public string tb3;
		public string lb1;
		public string lb2;
		public string lb3;
		public string isChallenge;
		public string playerName;
		public string pic;
        public string challengeDeclined;
        public string otherPlayerForfeited;
        public string facebookID;
        public int timestamp;
	}
}
