/*
 * Shows one player's score as a whole number with group separators. AddScore adds a bonus, while
 * SetScore replaces the total with one received from elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerScorePanel : MonoBehaviour
{
	public Text scoreText;

	int score;
	
	// Use this for initialization
	void Start ()
	{
		score = 0;

		scoreText.text = "0";
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void AddScore(int points)
	{
		score += points;

		scoreText.text = string.Format("{0:n0}", score);
	}

	public int GetScore()
	{
		return score;
	}
	
	public void SetScore(int points)
	{
		score = points;

		scoreText.text = string.Format("{0:n0}", score);
	}
}
