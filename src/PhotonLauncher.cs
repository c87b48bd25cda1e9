/*
 * Connects to the matchmaking server, finds or creates a two-player room and shows the
 * waiting-room state until a match can start. Random matchmaking joins any open room or creates
 * one. A friend challenge instead waits for the lobby's room list and joins or creates a room
 * named from both players' IDs. If no opponent arrives within JoinRandomWaitTime, or the server is
 * full, the launcher sets up an AI opponent with a name from MultiplayerGameManager.aiNames.
 * Pressing start sends a shared random seed to every client in the room, or uses it locally for an
 * AI match, and then loads the game board scene. Several flags carry intent across the
 * asynchronous callbacks, so the result of a disconnect depends on which flag is set.
 */
using CoreFramework;
using FrameworkOverlay;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PhotonLauncher : Photon.PunBehaviour
{
	#region Public Variables

	/// <summary>
	/// The PUN loglevel. 
	/// </summary>
	public PhotonLogLevel Loglevel = PhotonLogLevel.Informational;

	/// <summary>
	/// The maximum number of players per room. When a room is full, it can't be joined by new players, and so new room will be created.
	/// </summary>
	[Tooltip("The maximum number of players per room. When a room is full, it can't be joined by new players, and so new room will be created")]
	public byte MaxPlayersPerRoom = 2;

	#endregion

	#region Serivces

	MultiplayerService m_multiplayerService;
	LoginService m_loginService;
	ProfileService m_profileService;
	ResourceDownloaderService m_resourceDownloaderService;

	#endregion

	bool isConnecting;

	/// <summary>
	/// This client's version number. Users are separated from each other by gameversion (which allows you to make breaking changes).
	/// </summary>
	string _gameVersion = "1";

	public TextMeshProUGUI ConnectionText;
	public WaitingRoomButton OpponentButton;

	/// <summary>
	/// Seconds left before giving up on a human opponent; it counts down only while
	/// countdownWaitTime is set.
	/// </summary>
	float RandomWaitTime;
	bool countdownWaitTime = false;
	/// <summary>
	/// Set once an AI opponent has been chosen, so a human who joins later is not set up as the
	/// opponent.
	/// </summary>
	bool blockJoiningPlayer = false;

	/// <summary>
	/// Tells OnDisconnectedFromPhoton to build an AI match once the deliberate disconnect
	/// completes.
	/// </summary>
	bool setupAIMatch = false;
	/// <summary>
	/// Makes OnStartGameClicked start the match locally instead of sending an RPC.
	/// </summary>
	bool startAIMatch = false;

	/// <summary>
	/// Tells OnDisconnectedFromPhoton to reconnect, so Connect on a live connection becomes
	/// disconnect-then-connect.
	/// </summary>
	bool connectOnDisconnect = false;

	/// <summary>
	/// True while two players share the room; Update uses it to notice the opponent leaving.
	/// </summary>
	bool playersMatched = false;

	#region MonoBehaviour CallBacks

	/// <summary>
	/// MonoBehaviour method called on GameObject by Unity during early initialization phase.
	/// </summary>
	void Awake()
	{
		m_multiplayerService = GlobalDirector.Service<MultiplayerService>();
		m_loginService = GlobalDirector.Service<LoginService>();
		m_profileService = GlobalDirector.Service<ProfileService>();
		m_resourceDownloaderService = GlobalDirector.Service<ResourceDownloaderService>();

		// Reset so that an earlier AI match does not carry over into this one.
		globals.multiplayerAIMatch = false;

		ConnectionText.text = string.Empty;

		// The login ID becomes the PUN player name, which other clients read as NickName to fetch
		// this player's profile.
		PhotonNetwork.playerName = m_loginService.m_playFabID;

		PhotonNetwork.logLevel = Loglevel;

		// Only friend challenges join the lobby, because they need the room list that arrives in
		// OnReceivedRoomListUpdate. Random matchmaking joins straight from the master server.
		if(m_multiplayerService.IsFriendChallenge())
		{
			PhotonNetwork.autoJoinLobby = true;
		}
		else
		{
			PhotonNetwork.autoJoinLobby = false;
		}

		// Kept off during matchmaking and turned on in OnStartGame just before the board loads.
		PhotonNetwork.automaticallySyncScene = false;

		// #Critical
		// we must first and foremost connect to Photon Online Server.
		Connect();
	}

	void Update()
	{
		if(countdownWaitTime)
		{
			RandomWaitTime -= Time.deltaTime;

			if(RandomWaitTime <= 0)
			{
				// On timeout the client leaves the server on purpose, and the AI match is built in
				// OnDisconnectedFromPhoton once that finishes.
				blockJoiningPlayer = true;
				setupAIMatch = true;

				PhotonNetwork.Disconnect();
			}
		}
		else if(playersMatched && PhotonNetwork.room != null && PhotonNetwork.room.PlayerCount < 2)
		{
			// The opponent left a matched room. Clearing the flag first shows the popup only once,
			// and BackClicked is passed as the popup's callback.
			playersMatched = false;

			popupManager.Instance.PopupNotification("Opponent disconnected", BackClicked);
		}
	}

	#endregion

	#region Public Methods

	public void Connect()
	{
		ConnectionText.text = "Connecting";
		isConnecting = true;

		if (!PhotonNetwork.connected)
		{
			PhotonNetwork.ConnectUsingSettings(_gameVersion);
		}
		else
		{
			// Already connected: disconnect first and let OnDisconnectedFromPhoton call Connect
			// again.
			connectOnDisconnect = true;
			PhotonNetwork.Disconnect();
		}
	}

	public override void OnJoinedLobby()
	{
		Debug.Log("OnConnectedToMaster() was called by PUN");
	}

	public override void OnConnectedToMaster()
	{
		Debug.Log("OnConnectedToMaster() was called by PUN");

		// Friend challenges wait for the room list instead.
		if(!m_multiplayerService.IsFriendChallenge())
		{
			PhotonNetwork.JoinRandomRoom();
		}
	}

	public void JoinFriendRoom()
	{
		string friendId = m_multiplayerService.GetFriendChallengeID();

		// Looks for the room the friend would have created, named friend ID + "vs" + own ID, and
		// otherwise creates own ID + "vs" + friend ID. For example, if A challenges B, A finds no
		// "BvsA" and creates "AvsB"; B, whose friend ID is A, finds "AvsB" and joins it.
		string roomName = friendId + "vs" + m_loginService.m_playFabID;

		List<RoomInfo> roomList = PhotonNetwork.GetRoomList().ToList();
		RoomInfo room = roomList.FirstOrDefault(r => r.Name == roomName);
		if(room != null)
		{
			ConnectionText.text = "Joining Friend Match";
			PhotonNetwork.JoinRoom(roomName);
		}
		else
		{
			ConnectionText.text = "Creating Friend Match";
			PhotonNetwork.CreateRoom(m_loginService.m_playFabID + "vs" + friendId);
		}
	}

	public override void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		//Server full
		//No internet
		if(cause == DisconnectCause.DisconnectByServerUserLimit || cause == DisconnectCause.MaxCcuReached)
		{
			if(!m_multiplayerService.IsFriendChallenge())
			{
				ConnectionText.text = "MATCHING YOU WITH A RANDOM OPPONENT. PLEASE WAIT...";
				countdownWaitTime = true;

				RandomWaitTime = GameVariables.Instance().JoinRandomWaitTime;

				OpponentButton.IntroWaiting();

				StartCoroutine(RunCallback(5f, SetupAIMatch));
			}
			else
			{
				popupManager.Instance.PopupNotification("Network unavailable, please try again later.", BackClicked);
			}
		}
		else
		{
			popupManager.Instance.PopupNotification("Network unavailable, please try again later.", BackClicked);
		}
	}

	public void SetupAIMatch()
	{
		ConnectionText.text = "OPPONENT READY, CLICK START MATCH.";

		ProfileData profileData = new ProfileData();

		int currentIndex = saveDataManager.Instance.SettingsData.GetMPPlayerIndex();

		// -1 means no index has been saved yet, so the first AI match starts at a random name.
		if(currentIndex == -1)
		{
			currentIndex = UnityEngine.Random.Range(0, MultiplayerGameManager.aiNames.Length);
			saveDataManager.Instance.SettingsData.SetMPPlayerIndex(currentIndex);
		}

		// Guards against a saved index at or past the end of the name list.
		if(currentIndex >= MultiplayerGameManager.aiNames.Length)
		{
			currentIndex = 0;
		}

		globals.currentAIPlayer = currentIndex;

		profileData.m_displayName = MultiplayerGameManager.aiNames[currentIndex];

		////Picture
		List<string> imgs = m_resourceDownloaderService.GetResourceIDs("ProfilePictures/", StringComparator.StartsWith);
		// Random.Range with ints excludes the upper bound, so any picture ID can be chosen.
		int randImage = UnityEngine.Random.Range(0, imgs.Count);

		profileData.m_pictureID = imgs[randImage];

		// Advances and wraps the saved index so the next AI match uses the following name. With
		// 100 names, index 99 is used now and 0 is saved.
		currentIndex += 1;

		if(currentIndex >= MultiplayerGameManager.aiNames.Length)
		{
			currentIndex = 0;
		}
		saveDataManager.Instance.SettingsData.SetMPPlayerIndex(currentIndex);

		// MultiplayerGame and mpWinnerPanel read this profile back through GetOpponentProfile.
		m_multiplayerService.SetOpponentProfileData(profileData);

		OpponentButton.SetupFromProfileData(profileData, true);

		OpponentButton.StartToPlay();

		startAIMatch = true;
	}

	public override void OnDisconnectedFromPhoton()
	{
		Debug.LogWarning("OnDisconnectedFromPhoton() was called by PUN");

		if(connectOnDisconnect)
		{
			// Cleared before Connect so that a later disconnect is not treated as another
			// reconnect request.
			connectOnDisconnect = false;

			Connect();
		}
		else if(setupAIMatch)
		{
			setupAIMatch = false;

			SetupAIMatch();
		}
		else
		{
		}
	}

	IEnumerator RunCallback(float waitTime, System.Action callback)
	{
		// The loop body runs once: wait, call back, then break.
		while(true)
		{
			yield return new WaitForSeconds(waitTime);

			callback();

			break;
		}
	}

	public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		Debug.Log("DemoAnimator/Launcher:OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one.\nCalling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 2}, null);");

		// #Critical: we failed to join a random room, maybe none exists, so we're creating a new one.
		RoomOptions options = new RoomOptions();
			// Caps the room at MaxPlayersPerRoom so that a further client's random join cannot
			// pick it once it is full.
			options.MaxPlayers = MaxPlayersPerRoom;
		PhotonNetwork.CreateRoom(null, options, null);
	}

	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		Debug.Log("OnPhotonPlayerConnected() - " + newPlayer.NickName); // not seen if you're the player connecting

		// Only the master client reacts, and only once the room holds two players.
		if(PhotonNetwork.room.PlayerCount == 2 && PhotonNetwork.isMasterClient)
		{
			if(!m_multiplayerService.IsFriendChallenge())
			{
				// Stops the timeout so that the AI fallback does not fire.
				countdownWaitTime = false;

				// If the countdown already chose an AI opponent, the joining player is not shown.
				if(!blockJoiningPlayer)
				{
					ConnectionText.text = "OPPONENT JOINING...";

					// The other client's NickName is its login ID, set in its Awake, and is used
					// to look up its profile. The opponent button updates when the lookup returns.
					m_profileService.RetrieveAccountInfo(newPlayer.NickName, 
					(ProfileData profileData)=>
					{
						ConnectionText.text = "OPPONENT READY, CLICK START MATCH.";

						m_multiplayerService.SetOpponentProfileData(profileData);

						OpponentButton.SetupFromProfileData(profileData, true);

						OpponentButton.StartToPlay();
					}
					);
				}
			}
			else
			{
				ConnectionText.text = "OPPONENT READY, CLICK START MATCH.";

				OpponentButton.StartToPlay();
			}

			playersMatched = true;
		}
	}

	public void OnStartGameClicked()
	{
		if(startAIMatch)
		{
			globals.multiplayerAIMatch = true;

			// An AI match needs no RPC, so BeginGame runs on this client only. Random.Range with
			// int bounds never returns int.MaxValue.
			BeginGame(UnityEngine.Random.Range(0, int.MaxValue));
		}
		else
		{
			// The clicking client picks one seed and sends it to every client, itself included, so
			// all of them store the same globals.multiplayerSeed.
			photonView.RPC("BeginGame", PhotonTargets.All, UnityEngine.Random.Range(0, int.MaxValue));
		}
	}
	
	[PunRPC]
	void BeginGame(int seed)
	{
		Debug.Log("BeginGame() seed = " + seed);
		globals.multiplayerSeed = seed;

		// The scene change waits until the menu's outro has finished.
		transform.GetComponent<BaseMenu>().PlayOutro(OnStartGame);
	}

	public override void OnReceivedRoomListUpdate()
	{
		Debug.Log("OnReceivedRoomListUpdate() called by PUN.");

		if(m_multiplayerService.IsFriendChallenge())
		{
			// The room list is needed to tell whether the friend's room exists, so each list
			// update runs the join-or-create again.
			JoinFriendRoom();
		}
	}

	public override void OnJoinedRoom()
	{
		Debug.Log("OnJoinedRoom() called by PUN. Now this client is in a room.");

		// This scene's view uses ID 1, while PhotonGameManager registers ID 2 in the game scene.
		photonView.viewID = 1;

		// The first player in sees the waiting UI, and in random matchmaking the countdown to the
		// AI fallback starts.
		if(PhotonNetwork.room.PlayerCount == 1)
		{
			if(m_multiplayerService.IsFriendChallenge())
			{
				ConnectionText.text = "WAITING FOR FRIEND TO JOIN.";
			}
			else
			{
				ConnectionText.text = "MATCHING YOU WITH A RANDOM OPPONENT. PLEASE WAIT...";
				countdownWaitTime = true;

				RandomWaitTime = GameVariables.Instance().JoinRandomWaitTime;
			}

			OpponentButton.IntroWaiting();
		}
		else if(PhotonNetwork.room.PlayerCount == 2 && !PhotonNetwork.isMasterClient)
		{
			// A client that joins a room already holding the master fetches the master's profile
			// by NickName, then waits for the other side to press start.
			if(!m_multiplayerService.IsFriendChallenge())
			{
				ConnectionText.text = "FOUND OPPONENT, JOINING MATCH.";

				m_profileService.RetrieveAccountInfo(PhotonNetwork.otherPlayers[0].NickName, 
				(ProfileData profileData)=>
				{
					m_multiplayerService.SetOpponentProfileData(profileData);

					OpponentButton.SetupFromProfileData(profileData, false);

					OpponentButton.IntroOpponentReady();

					ConnectionText.text = "WAITING FOR OPPONENT TO START MATCH.";
				}
				);
			}
			else
			{
				ConnectionText.text = "WAITING FOR OPPONENT TO START MATCH.";

				OpponentButton.IntroOpponentReady();
			}

			playersMatched = true;
		}
	}

	public void BackClicked()
	{
		// Disconnects before the outro; with no flags set, OnDisconnectedFromPhoton does nothing
		// further.
		PhotonNetwork.Disconnect();

		transform.GetComponent<BaseMenu>().PlayOutro(OnBackPressed);
	}

	public void OnBackPressed()
	{
		SceneManager.LoadScene("Menu_Main_Layout");
	}

	public void OnStartGame()
	{
		globals.multiplayerGame = true;

		// Turned on only now, so the level load is shared across the room from here on.
		PhotonNetwork.automaticallySyncScene = true;

		PhotonNetwork.LoadLevel("Gameboard_2d_Layout");
	}

	#endregion
}
