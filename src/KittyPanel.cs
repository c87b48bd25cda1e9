/*
 * Runs a bonus pot that grows by a fixed amount at a fixed interval up to a cap, and shows its
 * value plus a fill bar for progress toward the cap. StartKitty starts the growth and StopKitty
 * pauses it. Time comes from Time.deltaTime in local test mode and from the network clock
 * otherwise. DrawDown hands the current pot to the caller and resets it to the start value;
 * MultiplayerGame calls it whenever either side finds a word.
 */
using UnityEngine;
using UnityEngine.UI;

public class KittyPanel : MonoBehaviour
{
	public Text valueText;
	public GameObject fillBar;

	int kittyValue;

	bool running;
	/// <summary>
	/// Seconds left until the next increase; it can go slightly negative before a tick uses it up.
	/// </summary>
	float counter;
	float timerLength;
	/// <summary>
	/// Seconds the pot needs to grow from zero to the cap. For example, a 2 s interval, a 5000 cap
	/// and 500 steps give 2 * (5000 / 500) = 20 s; the fill bar divides by this.
	/// </summary>
	float totalTimerLength;
	float currentTimerPosition;

	/// <summary>
	/// Network time of the previous frame, which turns the network clock into elapsed time per
	/// frame.
	/// </summary>
	double startTimer;

	bool kittyFull;
	
	// Use this for initialization
	void Start ()
	{
		kittyValue = GameVariables.Instance().KittyStartValue;
		timerLength = counter = GameVariables.Instance().KittyIncreaseTimer;
		totalTimerLength = GameVariables.Instance().KittyIncreaseTimer * (GameVariables.Instance().KittyMaxValue / GameVariables.Instance().KittyIncreaseValue);

		// The time the pot takes to grow from zero to its start value, e.g. 1000 in steps of 500
		// every 2 s gives 4 s.
		currentTimerPosition = (float)kittyValue / GameVariables.Instance().KittyIncreaseValue * GameVariables.Instance().KittyIncreaseTimer;

		valueText.text = string.Format("{0:n0}", kittyValue);
		running = false;

		fillBar.transform.localScale = new Vector3(0, 1);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(running)
		{
			if(GameVariables.Instance().TestMultiplayerLocal)
			{
				counter -= Time.deltaTime;
				currentTimerPosition += Time.deltaTime;
			}
			else
			{
				double elapsed = PhotonNetwork.time - startTimer;
				// Moving startTimer forward each frame makes elapsed the time since the last
				// frame, not the time since StartKitty.
				startTimer = PhotonNetwork.time;

				counter -= (float)elapsed;
				currentTimerPosition += (float)elapsed;
			}
			

			if(counter <= 0)
			{
				// Adding the interval instead of resetting keeps any overshoot: a counter at -0.3
				// with a 2 s interval becomes 1.7, so the ticks don't drift.
				counter += GameVariables.Instance().KittyIncreaseTimer;

				if(!kittyFull)
				{
					kittyValue += GameVariables.Instance().KittyIncreaseValue;

					if(kittyValue >= GameVariables.Instance().KittyMaxValue)
					{
						kittyValue = GameVariables.Instance().KittyMaxValue;
						GetComponent<Animator>().Play("Kitty_full");
						kittyFull = true;

						// Once the pot is full the bar is emptied and stays empty, because the
						// fill update below is skipped while kittyFull is set.
						fillBar.transform.localScale = new Vector3(0, 1);
					}

					valueText.text = string.Format("{0:n0}", kittyValue);
				}
			}
			else
			{
				if(!kittyFull)
				{
					// Not updated on tick frames. For example, at 5 s of a 20 s total the bar is a
					// quarter full.
					fillBar.transform.localScale = new Vector3(currentTimerPosition / totalTimerLength, 1);
				}
			}
			
		}
	}

	public void StartKitty()
	{
		running = true;
		if(!GameVariables.Instance().TestMultiplayerLocal)
		{
			// Starting from the current network time leaves out any time spent stopped.
			startTimer = PhotonNetwork.time;
			Debug.Log("start timer " + startTimer);
		}
	}

	public void StopKitty()
	{
		running = false;
	}

	public int DrawDown()
	{
		GetComponent<Animator>().Play("Kitty_Idle");

		int retVal = kittyValue;

		kittyValue = GameVariables.Instance().KittyStartValue;
		valueText.text = string.Format("{0:n0}", kittyValue);

		// Restarts the bar near zero, offset by the time already spent in the current tick.
		currentTimerPosition = timerLength - counter;

		kittyFull = false;

		return retVal;
	}

	public void Show()
	{
		GetComponent<Animator>().Play("Kitty_Intro");
	}

	public void Hide()
	{
		GetComponent<Animator>().Play("Kitty_Outro");
	}
}
