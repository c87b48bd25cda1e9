/*
 * Keeps the running score, the combo multiplier and the bonus timer bar for a round, and drives
 * the score animations and bonus sounds. StartFirstBonus opens an early-bonus window. FoundWord
 * prices each word, advances the multiplier and animation stage, and restarts the countdown.
 * Update drains the countdown and shrinks the bar, and once it runs out it calls EndAnim to reset
 * the combo. Disable makes Update, EndAnim and FoundWord return at once.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameworkOverlay;

public class scoringSystemScript : MonoBehaviour {

	public Text scoreText;
	public Text wordScoreText;
	public GameObject bonusTimerBar; 
	public float[] difficultyBonusTimes;
	public float onFireTimer; 

	int totalScore;
	int multiplier;
	int animState;
	float bonusTimer = 3f;
	float bonusCountdownTime;
	Animator animator;
	private RectTransform m_TimerRect;
	private Vector2 m_TimerBGSize;
	bool disabled = false;
	bool earlyBonusPossible;
	bool earlyBonusActive; 

	private AchievementService m_achievementService;

	// Use this for initialization
	void Start () {
		earlyBonusPossible = true; 
		earlyBonusActive = false; 
		scoreText.text = "0";
		totalScore = 0;
		multiplier = 1;
		animState = 0;

		m_TimerRect = bonusTimerBar.GetComponent<RectTransform> ();
		m_TimerBGSize = m_TimerRect.sizeDelta; 
		animator = transform.GetComponent<Animator> ();
		m_achievementService = CoreFramework.GlobalDirector.Service<AchievementService> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (disabled)
			return;
		
		if (bonusCountdownTime > 0) 
		{
			bonusCountdownTime -= Time.deltaTime;

			// Running out also closes the early-bonus window for the rest of the round, even if no
			// word was found during it.
			if (bonusCountdownTime <= 0) {
				EndAnim ();
				earlyBonusPossible = false;
				earlyBonusActive = false;
				StopEffects ();
			}
		} 
		else
		{
			// With no countdown running, EndAnim runs every frame and replays the idle state.
			EndAnim ();
		}

		// The bar width is the countdown's share of the last timer length; e.g. a 200-wide
		// background with 1 of 4 seconds left is 50 wide.
		float currentWidth = m_TimerBGSize.x * (bonusCountdownTime / bonusTimer);
		if (bonusCountdownTime == 0) {
			currentWidth = 0f;
		}
		m_TimerRect.sizeDelta = new Vector2(currentWidth, m_TimerBGSize.y); 
	}

	public void EndAnim()
	{
		if (disabled)
			return;
		bonusCountdownTime = 0f;
		multiplier = 1;
		animState = 0;
		animator.Play ("Score_Idle");
		StopEffects ();
	}

	public int GetScore()
	{
		return totalScore;
	}

	public void FoundWord (bool isOneWord, bool isSecret)
	{
		if (disabled)
			return;
		
		// Base points are 1000 for a plain word, 2000 when isOneWord is set and 5000 for a secret
		// word; isOneWord wins when both flags are set.
		int score = 0;

		//Find Score
		if (!isOneWord && !isSecret) {
			score = 1000;
		} else if (isOneWord) {
			score = 2000;
		} else {
			score = 5000;
		}

		if (earlyBonusActive) {
			multiplier = 2;
			animState = 1;
			earlyBonusActive = false;
		}

		// The first word found while the early bonus is possible is worth ×5. The next word takes
		// the earlyBonusActive branch above, is worth ×2 and starts the 2-row stage.
		if (earlyBonusPossible) {
			earlyBonusActive = true;
			multiplier = 5;
		}

		//Update score
		score *= multiplier;
		totalScore += score;
		m_achievementService.LogEventWithValue ("Score", totalScore, 1);
		achievementManager.Instance.CheckScoreAchievement (totalScore);

		scoreText.text = totalScore.ToString();

		// After the early bonus the multiplier goes 2, 3 and then skips 4 to reach 5, where it
		// stays until EndAnim resets it.
		if (multiplier < 5) 
		{
			multiplier++;
			if (multiplier == 4)
			{
				multiplier = 5;
			}
		}

		m_achievementService.LogEventWithValue ("TriggerBonus", multiplier, 1);
		achievementManager.Instance.CheckBonusStage (multiplier);

		//Set timer
		bonusTimer = difficultyBonusTimes[globals.selectedDifficulty];
		// At ×5 outside the early bonus, the longer onFireTimer replaces the difficulty time.
		if (multiplier == 5 && !earlyBonusActive) {
			bonusTimer = onFireTimer;
		}

		bonusCountdownTime = bonusTimer;
		wordScoreText.text = "+" + score.ToString();
		if (earlyBonusPossible && earlyBonusActive) {
			earlyBonusPossible = false;
			animator.Play ("Score_Points_Early");
		} 
		else if (earlyBonusActive) {
			earlyBonusActive = false;

		}
		else {
			//Play animation

			StopEffects ();

			// animState picks the stage animation and then advances, stopping at 3 (on fire). The
			// sound plays only on the steps that actually advanced.
			if (animState == 0) 
				animator.Play ("Score_Pulse"); 
			else if (animState == 1) 
				animator.Play ("Score_Points_2Row"); 
			else if (animState == 2) 
				animator.Play ("Score_Points_3Row");
			else if (animState == 3)
				animator.Play ("Score_Points_OnFire");

			animState++;

			if (animState > 3) {
				animState = 3;
			}
			else {
				AudioManager.Instance.PlayClip ("WindowOnFireAppear", false);
			}
		}
	}

	public void Disable()
	{
		disabled = true;
		gameObject.SetActive (false); 
	}

	public void StartFirstBonus()
	{
		if (globals.isDailyChallenge)
		{
			earlyBonusPossible = false;
			return; 
		}
		
		animator.Play ("Score_Bonus_Active");
		bonusTimer = difficultyBonusTimes[globals.selectedDifficulty];
		bonusCountdownTime = bonusTimer;
		AudioManager.Instance.PlayClip ("BonusMode1", false);
	}

	public void StopEffects ()
	{
		AudioManager.Instance.Stop ("BonusMode1");
		AudioManager.Instance.Stop ("BonusMode2");
		AudioManager.Instance.Stop ("BonusMode3");
		AudioManager.Instance.Stop ("BonusMode4");
	}
}
