/*
 * Tracks round tokens for one player. Each AddToken call reveals the next counter and either marks
 * it with its Loss child or counts a win; the counter animates unless showImmediate is set. Init
 * resets both counts.
 */
using UnityEngine;
using FrameworkOverlay;
using CoreFramework;

public class Menu_PlayerProfile : Menu_PlayerProfileBase
{

	public GameObject[] counters;

	private int m_iNumTokens = 0;
	private int m_iRoundsWon = 0;

	// Use this for initialization
	protected override void Start () {

		base.Start ();

	}

	// Update is called once per frame
	protected override void Update () {
		
	}

	public void AddToken(bool showImmediate = false, bool Win = true)
	{
		if (!Win) {
			counters[m_iNumTokens].transform.Find("Loss").gameObject.SetActive(true);
		} else {
			m_iRoundsWon++;
		}

		ShowCounter(m_iNumTokens, showImmediate);
		// Counters fill in order, so AddToken can be called at most counters.Length times between
		// Init calls.
		m_iNumTokens++;
	}

	public int GetRoundsWon()
	{
		return m_iRoundsWon;
	}

	public void Init() {
		m_iNumTokens = 0;
		m_iRoundsWon = 0;
	}

	public void ShowCounter(int counterIndex, bool showImmediate) {
		counters[counterIndex].SetActive(true);
		if (!showImmediate) {
			counters [counterIndex].GetComponent<Animator> ().Play ("CounterAnimation_Idle_Appear");
		}
	}
}
