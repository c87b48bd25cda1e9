/*
 * Sets up the player objects for a match and passes room events on to the game loop. In local test
 * mode it spawns both player objects itself and feeds the keyboard-driven opponent's found words
 * into mainGame; otherwise it network-spawns the local player's prefab. Both RPCs run on every
 * client, the sender included. ClientLoaded sets the flag that HasClientLoaded reports, and
 * StartGame starts the match through mainGame.StartMPGame. A disconnect by the other player is
 * passed on to mainGame.SomeoneDisconnected.
 */
using UnityEngine;

public class PhotonGameManager : Photon.PunBehaviour {

	#region Public Variables

	[Tooltip("The prefab to use for representing the player")]
	public GameObject playerPrefab;

	public mainloop mainGame;

	#endregion

	bool clientLoaded = false;

	#region MonoBehaviour CallBacks

	void Awake()
	{
	}

	// Use this for initialization
	void Start ()
	{
		if(GameVariables.Instance().TestMultiplayerLocal)
		{
			// Both instances are parented to this object; only the opponent's instance listens for
			// data objects.
			PhotonPlayerController.LocalPlayerInstance = Instantiate(playerPrefab, transform);
			PhotonPlayerController.opponentPlayerInstance = Instantiate(playerPrefab, transform);
			PhotonPlayerController.opponentPlayerInstance.GetComponent<PhotonPlayerController>().EnableKeyboard();
			PhotonPlayerController.opponentPlayerInstance.GetComponent<PhotonPlayerController>().OnDataObjectRecieved += OpponentObjectRecieved;
		}
		else
		{
			//register the virtual id
			photonView.viewID = 2;

			if (playerPrefab == null)
			{ // #Tip Never assume the playerPrefab has been assigned.
				Debug.LogError("<Color=Red><a>Missing</a></Color> playerPrefab Reference. Please set it up in GameObject 'Game Manager'", this);
			}
			else
			{
				// The prefab is network-spawned only when no local player object is set yet.
				if (PhotonPlayerController.LocalPlayerInstance == null)
				{
					// #Critical we need at this point to network instantiate the Prefab
					PhotonNetwork.Instantiate(this.playerPrefab.name, new Vector3(0f, 5f, 0f), Quaternion.identity, 0);
				}
				else
				{
				}
			}
		}
	}

	void OpponentObjectRecieved(PlayerWordObject wordObj)
	{
		mainGame.MultiplayerOpponentWordFound(wordObj.wordIndex, wordObj.secretWord, wordObj.score);
	}

	#endregion

	#region Photon Messages

	// Called when the local player left the room.
	public override void OnLeftRoom()
	{
	}

	public void LeaveRoom()
	{
		PhotonNetwork.LeaveRoom(true);
	}

	public override void OnPhotonPlayerDisconnected(PhotonPlayer other)
	{
		Debug.Log("OnPhotonPlayerDisconnected() " + other.NickName); // seen when other disconnects

		if (PhotonNetwork.isMasterClient)
		{
			Debug.Log("OnPhotonPlayerDisonnected isMasterClient " + PhotonNetwork.isMasterClient);
		}

		mainGame.SomeoneDisconnected();
	}

	#endregion

	#region Private Methods


	#endregion

	#region Public Methods

	void Update ()
	{
	}

	public void RPC_SendClientLoaded()
	{
		// The string must match the [PunRPC] method name below, and renaming either one breaks the
		// call.
		photonView.RPC("ClientLoaded", PhotonTargets.All);
	}

	[PunRPC]
	void ClientLoaded()
	{
		Debug.Log("Recieved RCP - ClientLoaded()");

		// Stays true once set; nothing here clears it.
		clientLoaded = true;
	}

	public void RPC_SendStartGame()
	{
		// PhotonTargets.All includes the sender, so the calling client starts the match through
		// the same path as the others.
		photonView.RPC("StartGame", PhotonTargets.All);
	}

	[PunRPC]
	void StartGame()
	{
		Debug.Log("Recieved RCP - StartGame()");

		mainGame.StartMPGame();
	}

	public bool HasClientLoaded()
	{
		return clientLoaded;
	}

	#endregion
	
}
