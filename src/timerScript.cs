/*
 * Counts down from a set length while started, showing the time left as minutes and seconds in a
 * child TimerText label. Start must find that label before Update or SetText use it.
 */
using UnityEngine;
using UnityEngine.UI;


public class timerScript : MonoBehaviour {


    
    float m_TimeLeft;
    float m_TimerLength;
    private Text m_Text;
    private bool m_bStarted;

    // Use this for initialization
    void Start () {

        Transform childTrans = transform.Find("TimerText");
        m_Text = childTrans.GetComponent<Text>();
    }
	
    public void Init()
    {
        m_bStarted = false;
        m_TimerLength = m_TimeLeft = 100.0f;
    }

    public void SetTime(float fTime)
    {
        m_TimeLeft = m_TimerLength = fTime;
        Reset();
    }

    public void StartTimer()
    {
        m_bStarted = true;
    }

    public void StopTimer()
    {
        m_bStarted = false;
    }

    /// <summary>
    /// Stops the timer and refills it but leaves the label unchanged, since the label only changes
    /// in Update while the timer runs.
    /// </summary>
    public void Reset()
    {
        m_bStarted = false;
        m_TimeLeft = m_TimerLength;
    }

    public bool Finished()
    {
        if (m_TimeLeft <= 0.0f)
            return true;

        return false;
    }

	// Update is called once per frame
	void Update () {

        if (!m_bStarted)
            return;

        if (!Finished())
        {
            m_TimeLeft -= Time.deltaTime;
            if (m_TimeLeft < 0.0f)
            {
                m_TimeLeft = 0f;
            }
            // Shows whole minutes, then seconds padded to two digits: 125.7 seconds left gives
            // 2:05.
            string text = string.Format("{0}:{1:00}", (int)m_TimeLeft / 60, (int)m_TimeLeft % 60);
            m_Text.text = text;
        }
     
    }

    /// <summary>
    /// Elapsed seconds; this stops growing once the time left is clamped at zero.
    /// </summary>
    public float GetTimePassed()
    {
        return m_TimerLength - m_TimeLeft;
    }

    public void SetText(string text)
    {
        m_Text.text = text;
    }
}
