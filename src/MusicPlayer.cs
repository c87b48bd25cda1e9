/*
 * Keeps a single front-end music player alive across scene loads; PlayFrontendMusic starts the
 * FrontendMusic source at volume 0.1, while stopping only arms a fade that Update then runs.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour 
{
    private static MusicPlayer instance = null;
    public static MusicPlayer Instance
    {
        get
        {
            return instance;
        }
    }

    public GameObject musicPlayer;

    private bool audioPlaying = false;
    private bool FadingOut = false;
    private float FadeTime;

	void Awake () 
    {
        // A later copy of this object destroys itself, so only the first instance survives and is
        // returned by Instance.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }

        DontDestroyOnLoad(this.gameObject);

		musicPlayer = GameObject.Find("FrontendMusic");
		musicPlayer.GetComponent<AudioSource>().volume = 0.1f;

	}
	
	// Update is called once per frame
	void Update () 
    {
        if (FadingOut)
        {
            // Lowers the volume by deltaTime/FadeTime each frame, so with FadeTime 30 a volume of
            // 0.1 reaches zero after 3 seconds.
            GetComponent<AudioSource>().volume -= Time.deltaTime / FadeTime;

            if (GetComponent<AudioSource>().volume <= 0)
            {
                GetComponent<AudioSource>().volume = 0;
                GetComponent<AudioSource>().Stop();
                FadingOut = false;
            }
        }
	}

    public void PlayFrontendMusic(bool play)
    {
        if(play && !audioPlaying)
        {
			musicPlayer.GetComponent<AudioSource>().volume = 0.1f;
			musicPlayer.GetComponent<AudioSource>().Play();
			FadingOut = false;
        }
        else if(!play && audioPlaying)
        {
            FadeTime = 30;
            FadingOut = true;
        }

        audioPlaying = play;
    }
}
