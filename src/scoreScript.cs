/*
 * Tracks a level's score against a target and shows it as text plus a fill mask. Init must run
 * first to find the child components and reset state. SetTarget then sets the goal, and FoundWord
 * prices each word, passes it to AddScore and raises a streak multiplier, which Update lets fall
 * back after ten seconds without a find.
 */
using UnityEngine;
using UnityEngine.UI;


public class scoreScript : MonoBehaviour {

	private scoreMaskScript m_ScoreMask;
	private Text m_TargetScoreText;
	private Text m_CurrentScoreText;
	int m_iScoreTarget = 0;
	int m_iScore = 0; 
	int m_iBonusMultiplier = 1;

	public const int WORD_SCORE = 10000; 

	public const float BONUS_COOLDOWN = 10.0f;
	public const float SUPER_EARLY_BONUS_TIME = 5.0f;
	public const float EARLY_BONUS_TIME = 10.0f; 

	float m_fBonusCooldown = 0.0f; 

	// Use this for initialization
	void Start () {
	
	}
	
	public void Init () {
		//Get components
		m_ScoreMask 			= transform.Find ("ScoreSplit").Find ("ScoreMask").GetComponent<scoreMaskScript> (); 
		m_TargetScoreText 		= transform.Find ("ScoreSplit").Find ("ScoreTargetText").GetComponent <Text>();
		m_CurrentScoreText 		= transform.Find ("ScoreSplit").Find ("ScoreText").GetComponent <Text>(); 

		m_ScoreMask.Init (); 
		
		m_iScore = 0; 
		m_iScoreTarget = 0; 
		m_iBonusMultiplier = 1;
		m_fBonusCooldown = 0.0f; 
	}
	
	public void SetTarget (int scoreTarget)
	{
		m_iScoreTarget = scoreTarget; 
		m_TargetScoreText.text = scoreTarget.ToString("N0");
		m_CurrentScoreText.text = m_iScore.ToString ("N0"); 
	}

	public void AddScore (int scoreToAdd)
	{
		m_iScore += scoreToAdd;
		m_CurrentScoreText.text = m_iScore.ToString ("N0"); 	

		// Fraction of the target reached, clamped to 1 so the mask never overfills; e.g. 15,000 of
		// a 20,000 target gives 0.75.
		float scoreTargetPercentage = (float)m_iScore / (float)m_iScoreTarget ;

		if (scoreTargetPercentage > 1.0f) 
		{
			scoreTargetPercentage = 1.0f; 
			m_TargetScoreText.text = "TARGET REACHED!"; 
		}
		m_ScoreMask.SetSize (scoreTargetPercentage);
	}

	public void FoundWord (bool isHidden, bool isSecret)
	{
		// Example: second word of a streak (multiplier 2), hidden, found at 7 seconds: 10000 × 2 ×
		// 2 × 2 = 80,000.
		int score = WORD_SCORE * m_iBonusMultiplier;

		if (isHidden) {
			score *= 2; 
		}
		if (isSecret) {
			score *= 3; 
		}

		//Early Bonus
		int EarlyBonusMultiplier = 1; 

		// The time is read from the timer on the scene object named TimePanel at each find.
		float timePassed = GameObject.Find("TimePanel").GetComponent<timerScript> ().GetTimePassed (); 

		if (timePassed < SUPER_EARLY_BONUS_TIME) {
			EarlyBonusMultiplier = 3; 
		} else if (timePassed < EARLY_BONUS_TIME) {
			EarlyBonusMultiplier = 2; 
		}
		score *= EarlyBonusMultiplier; 

		//Update score
		AddScore (score); 

		// Raised after pricing, so the streak bonus applies from the next word, capped at 4.
		m_iBonusMultiplier++; 
		if (m_iBonusMultiplier > 4) { 
			m_iBonusMultiplier = 4; 
		}
		m_fBonusCooldown = BONUS_COOLDOWN; 
	}

	void Update()
	{
		// Each find resets the cooldown to ten seconds, and once it runs out the multiplier drops
		// back to 1.
		if (m_fBonusCooldown > 0) {
			m_fBonusCooldown -= Time.deltaTime; 

			if (m_fBonusCooldown < 0) {
				m_iBonusMultiplier = 1;
				m_fBonusCooldown = 0.0f;
			}
		}
	}
}
