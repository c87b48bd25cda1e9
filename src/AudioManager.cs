using UnityEngine;

public class AudioManager : MonoBehaviour
{

	public static string AUDIO_CLIP_BOARD_APPEARS = "BoardAppears";
	public static string AUDIO_CLIP_BUTTON_APPEAR_01 = "ButtonAppear01";
	public static string AUDIO_CLIP_BUTTON_APPEAR_02 = "ButtonAppear02";
	public static string AUDIO_CLIP_BUTTON_LARGE_OFF = "ButtonLargeOff";
	public static string AUDIO_CLIP_BUTTON_LARGE_ON = "ButtonLargeOn";
	public static string AUDIO_CLIP_BUTTON_SIMPLE = "ButtonSimple";
	public static string AUDIO_CLIP_BUTTON_SIMPLE_CLOSE = "ButtonSimpleClose";
	public static string AUDIO_CLIP_BUTTON_THEME_SELECT = "ButtonThemeSelect";
	public static string AUDIO_CLIP_LETTER_CLICK = "LetterClick";
	public static string AUDIO_CLIP_WINDOW_APPEAR_FROM_LEFT = "WindowAppearFromLeft";
	public static string AUDIO_CLIP_WINDOW_APPEAR_FROM_RIGHT = "WindowAppearFromRight";
	public static string AUDIO_CLIP_WINDOW_BOTTOM_SPACE_APPEAR = "WindowBottomSpaceAppear";
	public static string AUDIO_CLIP_WINDOW_BUY_MORE_CREDITS_APPEAR = "WindowBuyMoreCreditsAppear";
	public static string AUDIO_CLIP_WINDOW_FIND_THESE_WORDS = "WindowFindTheseWords";
	public static string AUDIO_CLIP_WINDOW_ON_FIRE_APPEAR = "WindowOnFireAppear";
	public static string AUDIO_CLIP_WINDOW_OUT_OF_HINTS_APPEAR = "WindowOutOfHintsAppear";
	public static string AUDIO_CLIP_WINDOW_PUZZLE_COMPLETE_APPEAR = "WindowPuzzleCompleteAppear";
	public static string AUDIO_CLIP_WINDOW_SCORE_APPEAR = "WindowScoreAppear";
	public static string AUDIO_CLIP_WINDOW_SHARE_PUZZLE_APPEAR = "WindowSharePuzzleAppear";
	public static string AUDIO_CLIP_WINDOW_STORE_APPEAR = "WindowStoreAppear";
	public static string AUDIO_CLIP_WINDOW_THEME_APPEAR = "WindowThemeAppear";
	public static string AUDIO_CLIP_WINDOW_THEMES_APPEAR = "WindowThemesAppear";
	public static string AUDIO_CLIP_WINDOW_TITLE_APPEAR = "WindowTitleAppear";
	public static string AUDIO_CLIP_WINDOW_TYPE_SPACE_APPEAR = "WindowTypeSpaceAppear";
	public static string AUDIO_CLIP_WINDOW_WORD_APPEAR = "WindowWordAppear";
	public static string AUDIO_CLIP_WORD_FOUND = "WordFound";
	public static string AUDIO_CLIP_WORD_HIDDEN_FOUND = "WordHiddenFoundV02";
	public static string AUDIO_CLIP_WORD_WRONG = "WordWrong";
	public static string AUDIO_CLIP_BONUS_MODE_1 = "BonusMode1";
	public static string AUDIO_CLIP_BONUS_MODE_2 = "BonusMode2";
	public static string AUDIO_CLIP_BONUS_MODE_3 = "BonusMode3";
	public static string AUDIO_CLIP_BONUS_MODE_4 = "BonusMode4";

	static public string[] AudioClips = new string[]
	{
		AUDIO_CLIP_BOARD_APPEARS,
		AUDIO_CLIP_BUTTON_APPEAR_01,
		AUDIO_CLIP_BUTTON_APPEAR_02,
		AUDIO_CLIP_BUTTON_LARGE_OFF,
		AUDIO_CLIP_BUTTON_LARGE_ON,
		AUDIO_CLIP_BUTTON_SIMPLE,
		AUDIO_CLIP_BUTTON_SIMPLE_CLOSE,
		AUDIO_CLIP_BUTTON_THEME_SELECT,
		AUDIO_CLIP_LETTER_CLICK,
		AUDIO_CLIP_WINDOW_APPEAR_FROM_LEFT,
		AUDIO_CLIP_WINDOW_APPEAR_FROM_RIGHT,
		AUDIO_CLIP_WINDOW_BOTTOM_SPACE_APPEAR,
		AUDIO_CLIP_WINDOW_BUY_MORE_CREDITS_APPEAR,
		AUDIO_CLIP_WINDOW_FIND_THESE_WORDS,
		AUDIO_CLIP_WINDOW_ON_FIRE_APPEAR,
		AUDIO_CLIP_WINDOW_OUT_OF_HINTS_APPEAR,
		AUDIO_CLIP_WINDOW_PUZZLE_COMPLETE_APPEAR,
		AUDIO_CLIP_WINDOW_SCORE_APPEAR,
		AUDIO_CLIP_WINDOW_SHARE_PUZZLE_APPEAR,
		AUDIO_CLIP_WINDOW_STORE_APPEAR,
		AUDIO_CLIP_WINDOW_THEME_APPEAR,
		AUDIO_CLIP_WINDOW_THEMES_APPEAR,
		AUDIO_CLIP_WINDOW_TITLE_APPEAR,
		AUDIO_CLIP_WINDOW_TYPE_SPACE_APPEAR,
		AUDIO_CLIP_WINDOW_WORD_APPEAR,
		AUDIO_CLIP_WORD_FOUND,
		AUDIO_CLIP_WORD_HIDDEN_FOUND,
		AUDIO_CLIP_WORD_WRONG,
		AUDIO_CLIP_BONUS_MODE_1,
		AUDIO_CLIP_BONUS_MODE_2,
		AUDIO_CLIP_BONUS_MODE_3,
		AUDIO_CLIP_BONUS_MODE_4,
	};

	private AndroidAudioClip[] androidAudio = null;

	bool initialised = false;

	public bool audioEnabled = false;


	static AudioManager instance = null;
	public static AudioManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject();
				instance = go.AddComponent<AudioManager>();
			}

			return instance;
		}
	}

	public void Awake () 
	{
		DontDestroyOnLoad(this);
	}

	public void Init()
	{
		#if UNITY_ANDROID
		if (initialised)
        {
			return;
		}
		initialised = true;

		AndroidNativeAudio.makePool( 16 );

		androidAudio = new AndroidAudioClip[AudioClips.Length];

		for(int i = 0; i < AudioClips.Length; i++)
		{
			androidAudio[i] = new AndroidAudioClip();
			androidAudio[i].Load(AudioClips[i]);

			if (AudioClips[i] == AUDIO_CLIP_LETTER_CLICK)
			{
				letterClickAndroid = androidAudio[i];
			}
		}

        #endif

		SetAudioMute();

    }


	// Update is called once per frame
	void Update () 
	{
		#if UNITY_ANDROID
		if (letterClickTimer > 0)
		{ 
			letterClickTimer -= Time.deltaTime;
		}
		#endif
	}



	public void PlayClip(string clipId, bool loop = false)
	{
		for(int i = 0; i < AudioClips.Length; i++)
		{
			if (AudioClips[i] == clipId)
			{
				#if UNITY_ANDROID
				androidAudio[i].Play(loop);
				#endif
			}
		}
	}

	public void Stop(string clipId)
	{
		for (int i = 0; i < AudioClips.Length; i++)
		{
			if (AudioClips[i] == clipId)
			{
				#if UNITY_ANDROID
				androidAudio[i].Stop();
				#endif
			}
		}
	}

	public AndroidAudioClip GetAndroidClip(string clipId)
	{
		for (int i = 0; i < AudioClips.Length; i++)
		{
			if (AudioClips[i] == clipId)
			{
				return androidAudio[i];
			}
		}

		return null;
	}



	public void SetAudioMute()
	{
		if (saveDataManager.Instance.SettingsData.audio_enabled == 1)
		{
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			audioEnabled = true;
		}
		else
		{
			AudioListener.pause = true;
			AudioListener.volume = 0f;
			audioEnabled = false;
		}
		
	}

	float letterClickTimer = -1;
	float LETTER_CLICK_LENGTH = 0.1f;

	AndroidAudioClip letterClickAndroid = null;
	public void PlayLetterClick()
	{
		#if UNITY_ANDROID
		if (letterClickTimer < 0)
		{
			letterClickAndroid.Play(false);
			letterClickTimer = LETTER_CLICK_LENGTH;
		}
		#endif
	}


}
