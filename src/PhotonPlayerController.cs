/*
 * Routes found-word events between networked players. FoundWord packs a word index, secret flag
 * and score into a PlayerWordObject and sends it as JSON over an RPC, and opponentWord decodes it
 * and raises OnDataObjectRecieved. Awake records in two static fields which networked instance is
 * local and which is the opponent, unless local multiplayer testing is on. Once EnableKeyboard is
 * called, Update lets number keys raise the same event directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Photon;

public class PhotonPlayerController : Photon.PunBehaviour
{
    [Tooltip("The local player instance. Use this to know if the local player is represented in the Scene")]
    public static GameObject LocalPlayerInstance;
    [Tooltip("The opponent player instance. Use this to know if the opponent player is represented in the Scene")]
    public static GameObject opponentPlayerInstance;

    /// <summary>
    /// Raised both for word objects received over the RPC and for ones made from keyboard input.
    /// </summary>
    public event System.Action<PlayerWordObject> OnDataObjectRecieved;

    bool keyboardControl = false;
    int keyDown = -1;

	void Start()
	{
	}


	void Awake()
	{
        if (GameVariables.Instance().TestMultiplayerLocal)
        {
            return;
        }

        // photonView.isMine is true only on the client that owns this networked object.
        if (photonView.isMine)
        {
            LocalPlayerInstance = this.gameObject;
        }
        else
        {
            opponentPlayerInstance = this.gameObject;
        }
    }


	void Update()
	{
        if (keyboardControl)
        {
            // -1 means no key is held. While a key is recorded, no new key press is read.
            if (keyDown == -1)
            {
                for( int i =0; i < 9; i++ )
                {
                    if( Input.GetKeyDown( (KeyCode)( (int)KeyCode.Alpha1 + i ) ) )
                    {
                        keyDown = i;

                        PlayerWordObject wordObject = new PlayerWordObject();
                        wordObject.secretWord = false;
                        // Keys 1 to 7 give word indexes 0 to 6 as normal words. Keys 8 and 9 (i =
                        // 7 and 8) give indexes 1 and 2 as secret words.
                        if( keyDown > 6 )
                        {
                            keyDown = keyDown - 6;
                            wordObject.secretWord = true;
                        }
                        wordObject.wordIndex = keyDown;

                        OnDataObjectRecieved( wordObject );
                    }
                }
            }
            else
            {
                // Clears the recorded key once the key at Alpha1 + keyDown is no longer held, so
                // another press can be read.
                if( !Input.GetKey( (KeyCode)( (int)KeyCode.Alpha1 + keyDown ) ) )
                {
                    keyDown = -1;
                }
            }
        }
	}

    public void EnableKeyboard()
    {
        keyboardControl = true;
    }

    public void FoundWord( int wordIndex, bool isSecret, int score )
    {
        PlayerWordObject data = new PlayerWordObject();
        data.wordIndex = wordIndex;
        data.secretWord = isSecret;
        data.score = score;

        if (!GameVariables.Instance().TestMultiplayerLocal)
        {
            string jsonData = JsonUtility.ToJson(data);
            // PhotonTargets.All also delivers the call to this client, so the sender's own
            // listeners receive the word too.
            photonView.RPC("opponentWord", PhotonTargets.All, jsonData);
        }

    }


    [PunRPC]
    void opponentWord( string jsonObject )
    {
        Debug.Log("Recieved opponentAnswer");


        // With no subscriber, the message is only logged and then dropped.
        if( OnDataObjectRecieved == null )
        {
            return;
        }

        var dataObj = JsonUtility.FromJson<PlayerWordObject>(jsonObject);

        OnDataObjectRecieved( dataObj );
    }
}
